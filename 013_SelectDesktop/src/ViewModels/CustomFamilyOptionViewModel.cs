/*
 * Selectable family option that tells listeners each time its selection is assigned.
 */
using System;
using DevExpress.Mvvm;
using SelectBusiness.Abstract;

namespace SelectDesktop.ViewModels
{
    public class CustomFamilyOptionViewModel : BindableBase, ICustomFamilyViewModel
    {
        public event EventHandler FamilyOptionUpdated;

        public Guid ID { get; set; }
        public string Name { get; set; }
        
        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                SetProperty(ref _isSelected, value, () => IsSelected);
                // The event fires on every assignment, even when the value is unchanged and
                // SetProperty raised no PropertyChanged.
                if (FamilyOptionUpdated != null)
                {
                    FamilyOptionUpdated(this, EventArgs.Empty);
                }
            }
        }
    }
}
