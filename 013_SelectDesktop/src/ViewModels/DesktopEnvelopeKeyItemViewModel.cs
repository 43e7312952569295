/*
 * Wraps a business-layer envelope key item for the desktop. It copies the index, colour, name and
 * hatch flag once at construction and adds a visibility flag that notifies bindings and also
 * raises IsVisibleChanged.
 */
using System;
using System.Drawing;
using DevExpress.Mvvm;
using SelectBusiness.ViewModels;

namespace SelectDesktop.ViewModels
{
    public class DesktopEnvelopeKeyItemViewModel : BindableBase
    {
        #region events
        public event EventHandler IsVisibleChanged;
        #endregion

        #region private properties
        private bool _isVisible;
        #endregion

        #region public properties
        public int EnvelopeIndex { get; set; }
        public Color KeyColour { get; set; }
        public string KeyName { get; set; }
        public bool IsCrossHatched { get; set; }
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                SetProperty(ref _isVisible, value, "IsVisible");
                // Raised on every set, even when the value is unchanged and SetProperty sent no
                // change notification.
                IsVisibleChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        #endregion

        #region constructor
        public DesktopEnvelopeKeyItemViewModel(EnvelopeKeyItemViewModel keyItem)
        {
            EnvelopeIndex = keyItem.EnvelopeIndex;
            KeyColour = keyItem.KeyColour;
            KeyName = keyItem.KeyName;
            IsCrossHatched = keyItem.IsCrossHatched;
        }
        #endregion
    }
}
