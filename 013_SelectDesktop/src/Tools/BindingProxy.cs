/*
 * Holds one arbitrary value in the Data dependency property; because it derives from Freezable, an
 * instance declared in resources can be bound and then referenced from elements outside the visual
 * tree.
 */
using System.Windows;

namespace SelectDesktop.Tools
{
    public class BindingProxy : Freezable
    {
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        public object Data
        {
            get { return (object)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Data.
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object),
            typeof(BindingProxy), new UIPropertyMetadata(null));
    }
}
