// Stand-in for DevExpress.Xpf.Editors: editors on the nearest WPF controls.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// OldValue is null each time this stub's TextEdit and ComboBoxEdit raise EditValueChanged,
    /// unlike DevExpress, which passes the value held before the change.
    /// </summary>
    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }

    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    public enum MaskType
    {
        None,
        Numeric,
        DateTime
    }

    public class TextEdit : TextBox
    {
        /// <summary>
        /// Mask, MaskType, NullText and MaskUseAsDisplayFormat are only stored in this stub: typing
        /// is not masked and no null text shows, unlike DevExpress's TextEdit.
        /// </summary>
        public string Mask { get; set; }
        public MaskType MaskType { get; set; }
        public string NullText { get; set; }
        public bool MaskUseAsDisplayFormat { get; set; }

        public object EditValue { get { return Text; } set { Text = value == null ? null : value.ToString(); } }

        public event EditValueChangedEventHandler EditValueChanged;

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (EditValueChanged != null)
                EditValueChanged(this, new EditValueChangedEventArgs(null, Text));
        }
    }

    public class DateEdit : TextEdit
    {
        /// <summary>The date typed, or DateTime.MinValue when the text is no date.</summary>
        public DateTime DateTime
        {
            get { DateTime value; return DateTime.TryParse(Text, out value) ? value : DateTime.MinValue; }
            set { Text = value.ToShortDateString(); }
        }
    }

    public class CheckEdit : CheckBox
    {
    }

    public class ImageEdit : Image
    {
        public void Clear()
        {
            Source = null;
        }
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
            new FrameworkPropertyMetadata(0m, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((SpinEdit)d).Text = e.NewValue.ToString(),
                (d, value) => ((SpinEdit)d).Limit((decimal)value)));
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
            if (decimal.TryParse(Text, out value) && value != Value)
                Text = Value.ToString();
        }

        // The value held within MinValue and MaxValue, where they are set.
        private decimal Limit(decimal value)
        {
            return Math.Min(MaxValue ?? value, Math.Max(MinValue ?? value, value));
        }
    }

    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            // DevExpress's editor takes typed text unless IsTextEditable is set false.
            IsEditable = true;
            base.SelectionChanged += (s, e) =>
            {
                if (SelectedIndexChanged != null)
                    SelectedIndexChanged(this, new RoutedEventArgs());
                if (EditValueChanged != null)
                    EditValueChanged(this, new EditValueChangedEventArgs(null, EditValue));
            };
        }

        private object _itemsSource;

        /// <summary>A list, or a DataTable (shown through its default view); gives back what was set.</summary>
        public new object ItemsSource
        {
            get { return _itemsSource ?? base.ItemsSource; }
            set { _itemsSource = value; base.ItemsSource = DevExpress.Xpf.Grid.GridControl.AsItems(value); }
        }

        public string DisplayMember { get { return DisplayMemberPath; } set { DisplayMemberPath = value; } }
        public string ValueMember { get { return SelectedValuePath; } set { SelectedValuePath = value; } }
        /// <summary>
        /// AutoComplete is only stored here, so typed text is not completed from the items, unlike
        /// DevExpress.
        /// </summary>
        public bool AutoComplete { get; set; }
        public bool IsTextEditable { get { return IsEditable; } set { IsEditable = value; } }

        /// <summary>The selected item's value member, or the text typed.</summary>
        public object EditValue
        {
            get { return SelectedValue ?? (IsEditable ? Text : null); }
            set { SelectedValue = value; }
        }

        public event EditValueChangedEventHandler EditValueChanged;
        public event RoutedEventHandler SelectedIndexChanged;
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

    /// <summary>A colour chosen from a few named ones or typed as #AARRGGBB.</summary>
    public class PopupColorEdit : ComboBox
    {
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(Color), typeof(PopupColorEdit),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((PopupColorEdit)d).ShowColor()));

        /// <summary>
        /// An editable drop-down of eight colour names stands in here for DevExpress's popup colour
        /// palette.
        /// </summary>
        public PopupColorEdit()
        {
            IsEditable = true;
            ItemsSource = new[] { "Black", "White", "Red", "Orange", "Yellow", "Green", "Blue", "Purple" };
            AddHandler(System.Windows.Controls.Primitives.TextBoxBase.TextChangedEvent, new TextChangedEventHandler((s, e) =>
            {
                Color? color = TextColor();
                if (color.HasValue)
                    Color = color.Value;
            }));
            ShowColor();
        }

        public Color Color { get { return (Color)GetValue(ColorProperty); } set { SetValue(ColorProperty, value); } }

        private Color? TextColor()
        {
            try { return (Color)ColorConverter.ConvertFromString(Text); }
            catch (FormatException) { return null; }
        }

        private void ShowColor()
        {
            if (TextColor() != Color)
                Text = Color.ToString();
        }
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
