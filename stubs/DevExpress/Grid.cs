// Stand-in for DevExpress.Xpf.Grid: the grid on DataGrid (its columns are template columns bound by
// field name), the look-up editor on ComboBox.
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace DevExpress.Xpf.Grid
{
    public class LookUpEdit : ComboBox
    {
    }

    public enum GridControlStringId
    {
        GridGroupPanelText
    }

    public enum AutoGenerateColumnsMode
    {
        None,
        AddNew
    }

    public enum UnboundColumnType
    {
        Bound,
        Object
    }

    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
        public GridColumn this[string fieldName] { get { return this.FirstOrDefault(c => c.FieldName == fieldName); } }
    }

    [ContentProperty("Columns")]
    public class GridControl : DataGrid
    {
        private GridColumnCollection _columns;
        private TableView _view;

        public GridControl()
        {
            Columns = new GridColumnCollection();
            base.AutoGenerateColumns = false;
            // The grid starts read-only and becomes editable only through a view with AllowEditing
            // set, which is false by default here, unlike DevExpress, where a TableView allows
            // editing by default.
            IsReadOnly = true;
            SelectionChanged += (s, e) => { if (View != null) View.RaiseFocusedRowChanged(); };
        }

        private object _itemsSource;

        /// <summary>A list, or a DataTable (shown through its default view); gives back what was set.</summary>
        public new object ItemsSource
        {
            get { return _itemsSource ?? base.ItemsSource; }
            set { _itemsSource = value; base.ItemsSource = DevExpress.Xpf.Grid.GridControl.AsItems(value); }
        }

        /// <summary>The rows of a DataTable (its default view), or the list itself.</summary>
        public static System.Collections.IEnumerable AsItems(object value)
        {
            return value is DataTable ? ((DataTable)value).DefaultView : value as System.Collections.IEnumerable;
        }

        public new AutoGenerateColumnsMode AutoGenerateColumns
        {
            get { return base.AutoGenerateColumns ? AutoGenerateColumnsMode.AddNew : AutoGenerateColumnsMode.None; }
            set { base.AutoGenerateColumns = value == AutoGenerateColumnsMode.AddNew; }
        }

        public new GridColumnCollection Columns
        {
            get { return _columns; }
            set
            {
                _columns = value;
                base.Columns.Clear();
                foreach (var column in value)
                    base.Columns.Add(column.DataGridColumn);
                // Only columns added later reach the DataGrid here; removing or replacing one in
                // Columns leaves the shown grid unchanged, unlike DevExpress.
                value.CollectionChanged += (s, e) =>
                {
                    if (e.NewItems != null)
                        foreach (GridColumn column in e.NewItems)
                            base.Columns.Add(column.DataGridColumn);
                };
            }
        }

        public TableView View
        {
            get { return _view; }
            set
            {
                _view = value;
                value.Grid = this;
                // The view's settings are copied once, when View is set, so later changes to its
                // AllowEditing, AllowSorting or ShowColumnHeaders do not reach the grid, unlike
                // DevExpress.
                IsReadOnly = !value.AllowEditing;
                CanUserSortColumns = value.AllowSorting;
                HeadersVisibility = value.ShowColumnHeaders ? DataGridHeadersVisibility.Column : DataGridHeadersVisibility.None;
            }
        }

        public GridColumn CurrentColumn
        {
            get { return Columns.FirstOrDefault(c => c.DataGridColumn == base.CurrentColumn); }
            set { base.CurrentColumn = value != null ? value.DataGridColumn : null; }
        }

        public int VisibleRowCount { get { return Items.Count; } }

        public object GetRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < Items.Count ? Items[rowHandle] : null;
        }

        /// <summary>The value of the field in the focused row (a data row's column or a property).</summary>
        public object GetFocusedRowCellValue(string fieldName)
        {
            return GetCellValue(SelectedItem, fieldName);
        }

        internal static object GetCellValue(object row, string fieldName)
        {
            var dataRow = row as DataRowView;
            if (dataRow != null)
                return dataRow.Row.Table.Columns.Contains(fieldName) ? dataRow[fieldName] : null;
            var property = row != null ? row.GetType().GetProperty(fieldName) : null;
            return property != null ? property.GetValue(row, null) : null;
        }
    }

    public class GridColumn : FrameworkContentElement
    {
        internal readonly DataGridTemplateColumn DataGridColumn = new DataGridTemplateColumn();
        private string _fieldName;

        public string FieldName
        {
            get { return _fieldName; }
            set
            {
                _fieldName = value;
                if (DataGridColumn.CellTemplate == null)
                {
                    var text = new FrameworkElementFactory(typeof(TextBlock));
                    text.SetBinding(TextBlock.TextProperty, new Binding(value));
                    DataGridColumn.CellTemplate = new DataTemplate { VisualTree = text };
                }
            }
        }

        public object Header { get { return DataGridColumn.Header; } set { DataGridColumn.Header = value; } }

        public new double Width { get { return DataGridColumn.Width.Value; } set { DataGridColumn.Width = value; } }

        public bool Visible
        {
            get { return DataGridColumn.Visibility == Visibility.Visible; }
            set { DataGridColumn.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public bool AllowEditing { get; set; }

        public bool ReadOnly { get { return DataGridColumn.IsReadOnly; } set { DataGridColumn.IsReadOnly = value; } }

        public UnboundColumnType UnboundType { get; set; }

        public DataTemplate CellTemplate { get { return DataGridColumn.CellTemplate; } set { DataGridColumn.CellTemplate = value; } }
    }

    public class CellValueChangedEventArgs : RoutedEventArgs
    {
        public CellValueChangedEventArgs(RoutedEvent routedEvent, TableView view, int rowHandle, GridColumn column, object value, object oldValue)
            : base(routedEvent, view)
        {
            RowHandle = rowHandle;
            Column = column;
            Value = value;
            OldValue = oldValue;
        }

        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object Value { get; private set; }
        public object OldValue { get; private set; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class FocusedRowChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class TableView : FrameworkElement
    {
        public TableView()
        {
            AllowSorting = true;
            ShowColumnHeaders = true;
        }

        internal GridControl Grid { get; set; }

        public bool AllowEditing { get; set; }
        public bool AllowSorting { get; set; }
        /// <summary>
        /// AutoWidth and ShowGroupPanel are only stored here: columns are not stretched and no
        /// group panel shows, unlike DevExpress.
        /// </summary>
        public bool AutoWidth { get; set; }
        public bool ShowGroupPanel { get; set; }
        public bool ShowColumnHeaders { get; set; }

        public int FocusedRowHandle
        {
            get { return Grid != null ? Grid.SelectedIndex : -1; }
            set { if (Grid != null) Grid.SelectedIndex = value; }
        }

        public event CellValueChangedEventHandler CellValueChanged;
        public event FocusedRowChangedEventHandler FocusedRowChanged;

        internal void RaiseFocusedRowChanged()
        {
            if (FocusedRowChanged != null)
                FocusedRowChanged(this, new FocusedRowChangedEventArgs());
        }

        internal void RaiseCellValueChanged(CellValueChangedEventArgs e)
        {
            if (CellValueChanged != null)
                CellValueChanged(this, e);
        }
    }
}
