/*
 * Bindable family option whose selection changes notify both WPF bindings and any
 * FamilyOptionUpdated subscriber. UpdateIsSelected offers a silent path that does neither.
 */
using System;

using DevExpress.Mvvm;

using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;

namespace SelectDesktop.ViewModels
{
    public class FamilyOptionViewModel : BindableBase, IFamilyViewModel
    {
        private bool _isSelected;

        public int Index { get; set; }

        public string Name { get; set; }

        public CategoryType CategoryType { get; set; }

        public FamilyKind FamilyKind { get; set; }

        public int SetIndex { get; set; }

        public bool IsUniqueSelection { get; set; }

        public bool IsSelected {
            get
            {
                return _isSelected;
            }

            set
            {
                // SetProperty raises PropertyChanged only when the value differs, but the event
                // below fires on every set, even an unchanged one.
                SetProperty(ref _isSelected, value, () => IsSelected);

                if (FamilyOptionUpdated != null)
                {
                    FamilyOptionUpdated(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Writes the field directly, with no PropertyChanged and no FamilyOptionUpdated, so bound
        /// views keep showing the old state.
        /// </summary>
        public void UpdateIsSelected(bool isSelected)
        {
            _isSelected = isSelected;
        }

        public event EventHandler FamilyOptionUpdated;
    }
}
