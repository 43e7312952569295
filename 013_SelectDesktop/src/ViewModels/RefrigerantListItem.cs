/*
 * List entry for a refrigerant that copies its name and index and raises SelectedChanged each time
 * IsSelected is assigned through the property.
 */
using System;
using DevExpress.Mvvm;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;

namespace SelectDesktop.ViewModels
{
    public class RefrigerantListItem : BindableBase, IRefrigerantListItem
    {
        public string Name { get; set; }
        public int RefrigerantIndex { get; set; }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                SetProperty(ref _isSelected, value, () => IsSelected);
                if (SelectedChanged != null)
                {
                    SelectedChanged(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler SelectedChanged;

        public RefrigerantListItem(RefrigerantViewModel refrigerant, bool isSelected)
        {
            Name = refrigerant.Name;
            RefrigerantIndex = refrigerant.Index;
            // Writing the field instead of the property sets the initial state without raising
            // PropertyChanged or SelectedChanged.
            _isSelected = isSelected;
        }

        public void Clear()
        {
            // Clear also bypasses the property, so it resets the selection without any
            // notification to bindings or listeners.
            _isSelected = false;
        }
    }
}
