// Stand-in for DevExpress.Xpf.Editors: editors on the nearest WPF controls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.Xpf.Editors
{
    public class TextEdit : TextBox
    {
    }

    public class SpinEdit : TextEdit
    {
        /// <summary>Raised on the up and down keys, before the value changes by one; a handler may set Handled.</summary>
        public event SpinEventHandler Spin;

        protected virtual EditStrategyBase CreateEditStrategy()
        {
            return new SpinEditStrategy(this);
        }

        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Key != System.Windows.Input.Key.Up && e.Key != System.Windows.Input.Key.Down)
                return;
            var args = new SpinEventArgs { IsSpinUp = e.Key == System.Windows.Input.Key.Up };
            if (Spin != null)
                Spin(this, args);
            if (!args.Handled)
                Value += args.IsSpinUp ? 1 : -1;
            e.Handled = true;
        }

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(decimal), typeof(SpinEdit),
            new FrameworkPropertyMetadata(0m, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((SpinEdit)d).Text = e.NewValue.ToString()));
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register("MinValue", typeof(decimal?), typeof(SpinEdit));
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(decimal?), typeof(SpinEdit));
        public static readonly DependencyProperty IsFloatValueProperty = DependencyProperty.Register("IsFloatValue", typeof(bool), typeof(SpinEdit));

        public decimal Value { get { return (decimal)GetValue(ValueProperty); } set { SetValue(ValueProperty, value); } }
        public decimal? MinValue { get { return (decimal?)GetValue(MinValueProperty); } set { SetValue(MinValueProperty, value); } }
        public decimal? MaxValue { get { return (decimal?)GetValue(MaxValueProperty); } set { SetValue(MaxValueProperty, value); } }
        public bool IsFloatValue { get { return (bool)GetValue(IsFloatValueProperty); } set { SetValue(IsFloatValueProperty, value); } }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            decimal value;
            if (decimal.TryParse(Text, out value) && value != Value)
                Value = value;
        }
    }

    public class ComboBoxEdit : ComboBox
    {
    }

    public class SpinEventArgs : RoutedEventArgs
    {
        public bool IsSpinUp { get; set; }
    }

    public delegate void SpinEventHandler(object sender, SpinEventArgs e);

    public class EditStrategyBase
    {
        public EditStrategyBase(TextEdit editor)
        {
            Editor = editor;
        }

        protected TextEdit Editor { get; private set; }
    }

    public class SpinEditStrategy : EditStrategyBase
    {
        public SpinEditStrategy(TextEdit editor) : base(editor)
        {
        }

        protected virtual Services.RangeEditorService CreateRangeEditService()
        {
            return new Services.RangeEditorService(Editor);
        }
    }

    public class PopupColorEdit : ComboBox
    {
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(Color), typeof(PopupColorEdit),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public Color Color { get { return (Color)GetValue(ColorProperty); } set { SetValue(ColorProperty, value); } }
    }
}

namespace DevExpress.Xpf.Editors.Services
{
    public class RangeEditorService
    {
        public RangeEditorService(TextEdit editor)
        {
            Editor = editor;
        }

        public TextEdit Editor { get; private set; }
    }
}
