/*
 * Holds a named decimal header value with change notification, and raises ValueUpdated after every
 * Value assignment.
 */
namespace SelectDesktop.ViewModels {
    using System;
    using DevExpress.Mvvm;

    public class TableHeaderCreationViewModel : DevExpress.Mvvm.BindableBase {
        private string _name;
        public string Name {
            get { return _name; }
            set { SetProperty(ref _name, value, () => Name); }
        }

        private decimal _value;
        public decimal Value {
            get { return _value; }
            set {
                // SetProperty raises PropertyChanged only when the value changes, but ValueUpdated
                // below fires on every set, even when the value is the same.
                SetProperty(ref _value, value, () => Value);
                if(ValueUpdated != null) {
                    ValueUpdated(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler ValueUpdated;
    }

}
