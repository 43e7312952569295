using System.Windows;

namespace SelectDesktop.Extensions
{
    /// <summary>
    /// Button for a point on the pressure-enthalpy diagram with a stylable active state.
    /// </summary>
    public class PhDiagramPointButton : ExtendedButton
    {
        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        // Using a DependencyProperty as the backing store for IsActive.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register("IsActive", typeof(bool), typeof(ExtendedButton), new PropertyMetadata(false));

    }
}
