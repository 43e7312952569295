/*
 * Adds a bindable ShowHover flag that styles can use to draw a hover look. The flag is set on
 * mouse enter, cleared on mouse leave, and cleared on click unless ShowHoverWhenChecked is true.
 * With ShowHoverWhenChecked false, the hover look appears only over an unchecked button.
 */
using System.Windows;
using System.Windows.Input;

namespace SelectDesktop.Extensions
{
    public class ExtendedToggleButton : System.Windows.Controls.Primitives.ToggleButton
    {
        public static readonly DependencyProperty ShowHoverProperty = DependencyProperty.Register(
            "ShowHover", typeof(bool), typeof(ExtendedToggleButton));

        public static readonly DependencyProperty ShowHoverWhenCheckedProperty = DependencyProperty.Register(
            "ShowHoverWhenChecked", typeof(bool), typeof(ExtendedToggleButton));
        public bool ShowHover
        {
            get { return (bool)GetValue(ShowHoverProperty);}
            set { SetValue(ShowHoverProperty, value);}
        }

        public bool ShowHoverWhenChecked
        {
            get { return (bool)GetValue(ShowHoverWhenCheckedProperty); }
            set { SetValue(ShowHoverWhenCheckedProperty, value); }
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            if (ShowHoverWhenChecked)
            {
                ShowHover = true;
            }
            else
            {
                var isChecked = IsChecked;
                // IsChecked is nullable. Both null and false count as unchecked here, so either
                // one shows the hover.
                ShowHover = !(isChecked == true);
            }
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            ShowHover = false;
            base.OnMouseLeave(e);
        }

        protected override void OnClick()
        {
            // Checking the button by click hides the hover at once, and it stays hidden until the
            // mouse enters again.
            if (!ShowHoverWhenChecked)
            {
                ShowHover = false;
            }
            base.OnClick();
        }
    }
}
