/*
 * Holds the editing state for a table's column and row headers. The headers come either from a
 * regular range (start, increment, end) or from a custom count of freely edited values. Each range
 * or count setter rebuilds the matching header collection and then raises StatusUpdated, and
 * header value edits raise it too. The _loadingInProgress flag is the shared guard: while it is
 * set, setters only store their value, no headers are rebuilt and StatusUpdated stays silent.
 * UpdateViewModel loads a CustomTableViewModel into this state and PopulateCustomTable writes it
 * back.
 */
namespace SelectDesktop.ViewModels
{
    using SelectBusiness.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    public class TableCreationViewModel : DevExpress.Mvvm.BindableBase
    {
        /// <summary>
        /// Raised after a change to the table definition, but never while _loadingInProgress is
        /// set.
        /// </summary>
        public event EventHandler StatusUpdated;

        public ObservableCollection<TableHeaderCreationViewModel> ColumnHeaders { get; set; }

        public ObservableCollection<TableHeaderCreationViewModel> RowHeaders { get; set; }

        /// <summary>
        /// Guard shared by the setters and the rebuild methods. Each rebuild method sets it on
        /// entry and clears it unconditionally on exit, so the property assignments it makes
        /// trigger no further rebuilds or events. A caller cannot count on the flag staying set
        /// after calling one of them.
        /// </summary>
        private bool _loadingInProgress;

        private bool? _isCustom;
        public bool? IsCustom
        {
            get
            {
                return _isCustom;
            }
            set
            {
                // Switching to custom keeps the present headers and only sets the custom counts to
                // match them. Switching to regular (false or null) discards the headers and
                // regenerates both lists from the ranges. Dependent properties are notified even
                // during loading, but StatusUpdated is suppressed then.
                SetProperty(ref _isCustom, value, () => IsCustom);
                if (!_loadingInProgress)
                {
                    if (_isCustom.GetValueOrDefault())
                    {
                        UpdateCustomColumnHeadersFromStandard();
                        UpdateCustomRowHeadersFromStandard();
                    }
                    else
                    {
                        UpdateStandardColumnHeadersFromStart();
                        UpdateStandardRowHeadersFromStart();
                    }
                }
                RaiseStatusUpdated();
                RaisePropertyChanged(() => IsRegular);
                RaisePropertyChanged(() => CustomEnabled);
                RaisePropertyChanged(() => RegularEnabled);
            }
        }

        /// <summary>
        /// Inverse of IsCustom, and null when IsCustom is null. Setting true makes the table
        /// regular; setting false or null makes it custom.
        /// </summary>
        public bool? IsRegular 
        { 
            get
            {
                return !IsCustom;
            }
            set
            {
                if (value.GetValueOrDefault())
                {
                    IsCustom = false;
                }
                else
                {
                    IsCustom = true;
                }
            }
        }
        
        /// <summary>
        /// When IsCustom is null, both CustomEnabled and RegularEnabled are false.
        /// </summary>
        public bool CustomEnabled
        {
            get
            {
                return IsCustom.GetValueOrDefault();
            }
        }

        public bool RegularEnabled
        {
            get
            {
                return IsRegular.GetValueOrDefault();
            }
        }

        decimal _customColumnCount;
        public decimal CustomColumnCount
        {
            get
            {
                return _customColumnCount;
            }
            set
            {
                // A count change resizes ColumnHeaders at the end only, so existing header values
                // are kept.
                SetProperty(ref _customColumnCount, value, () => CustomColumnCount);
                if (!_loadingInProgress)
                {
                    UpdateCustomColumnHeaders();
                }
                RaiseStatusUpdated();
            }
        }

        decimal _customRowCount;
        public decimal CustomRowCount
        {
            get
            {
                return _customRowCount;
            }
            set
            {
                SetProperty(ref _customRowCount, value, () => CustomRowCount);
                if (!_loadingInProgress)
                {
                    UpdateCustomRowHeaders();
                }
                RaiseStatusUpdated();
            }
        }

        decimal _columnStart;
        public decimal ColumnStart
        {
            get
            {
                return _columnStart;
            }
            set
            {
                // Any change to start, increment or end regenerates all column headers from
                // scratch, which replaces any edited values.
                SetProperty(ref _columnStart, value, () => ColumnStart);
                if (!_loadingInProgress)
                {
                    UpdateStandardColumnHeadersFromStart();
                }
                RaiseStatusUpdated();
            }
        }

        decimal _columnIncrement;
        public decimal ColumnIncrement
        {
            get
            {
                return _columnIncrement;
            }
            set
            {
                SetProperty(ref _columnIncrement, value, () => ColumnIncrement);
                if (!_loadingInProgress)
                {
                    UpdateStandardColumnHeadersFromStart();
                }
                RaiseStatusUpdated();
            }
        }

        decimal _columnEnd;
        public decimal ColumnEnd
        {
            get
            {
                return _columnEnd;
            }
            set
            {
                SetProperty(ref _columnEnd, value, () => ColumnEnd);
                if (!_loadingInProgress)
                {
                    UpdateStandardColumnHeadersFromStart();
                }
                RaiseStatusUpdated();
            }
        }

        decimal _rowStart;
        public decimal RowStart
        {
            get
            {
                return _rowStart;
            }
            set
            {
                // Same rule as the column range: the whole row header list is regenerated.
                SetProperty(ref _rowStart, value, () => RowStart);
                if (!_loadingInProgress)
                {
                    UpdateStandardRowHeadersFromStart();
                }
                RaiseStatusUpdated();
            }
        }

        decimal _rowIncrement;
        public decimal RowIncrement
        {
            get
            {
                return _rowIncrement;
            }
            set
            {
                SetProperty(ref _rowIncrement, value, () => RowIncrement);
                if (!_loadingInProgress)
                {
                    UpdateStandardRowHeadersFromStart();
                }
                RaiseStatusUpdated();
            }
        }

        decimal _rowEnd;
        public decimal RowEnd
        {
            get
            {
                return _rowEnd;
            }
            set
            {
                SetProperty(ref _rowEnd, value, () => RowEnd);
                if (!_loadingInProgress)
                {
                    UpdateStandardRowHeadersFromStart();
                }
                RaiseStatusUpdated();
            }
        }

        public TableCreationViewModel()
        {
            ColumnHeaders = new ObservableCollection<TableHeaderCreationViewModel>();
            RowHeaders = new ObservableCollection<TableHeaderCreationViewModel>();
        }

        public void Clear()
        {
            // Setting the flag first stops each assignment from rebuilding headers or raising
            // StatusUpdated. The header collections are cleared in place, so views bound to them
            // see the change.
            _loadingInProgress = true;
            IsCustom = false;
            CustomRowCount = 0;
            CustomColumnCount = 0;
            ColumnStart = 0;
            ColumnIncrement = 0;
            ColumnEnd = 0;
            RowStart = 0;
            RowIncrement = 0;
            RowEnd = 0;
            // These setters run while the flag is set, so no rebuild puts a default header back.
            // Both lists therefore end up empty, unlike after a rebuild, which always leaves one
            // header.
            ColumnHeaders.Clear();
            RowHeaders.Clear();
            CustomColumnCount = 0;
            CustomRowCount = 0;
            _loadingInProgress = false;
        }

        /// <summary>
        /// Loads a stored table without raising StatusUpdated. The flag keeps every setter from
        /// rebuilding headers, and the headers are then built once from the loaded state.
        /// </summary>
        public void UpdateViewModel(CustomTableViewModel customTable, bool isNewTable)
        {
            _loadingInProgress = true;

            IsCustom = customTable.IsCustom;
            CustomRowCount = customTable.CustomRowCount;
            CustomColumnCount = customTable.CustomColumnCount;
            // Convert.ToDecimal throws OverflowException for NaN, infinity or values beyond
            // decimal's range.
            ColumnStart = Convert.ToDecimal(customTable.ColumnStart);
            ColumnEnd = Convert.ToDecimal(customTable.ColumnEnd);
            ColumnIncrement = Convert.ToDecimal(customTable.ColumnIncrement);
            RowStart = Convert.ToDecimal(customTable.RowStart);
            RowEnd = Convert.ToDecimal(customTable.RowEnd);
            RowIncrement = Convert.ToDecimal(customTable.RowIncrement);

            // A new regular table gets headers generated from its range; any other table loads
            // the stored lists through SetHeaders.
            if (isNewTable && !IsCustom.GetValueOrDefault())
            {
                UpdateStandardColumnHeadersFromStart();
                UpdateStandardRowHeadersFromStart();
            }
            else
            {
                SetHeaders(customTable.ColumnHeaders, customTable.RowHeaders);
            }

            _loadingInProgress = false;
        }

        /// <summary>
        /// Rebuilds both lists from stored values, naming headers 1, 2, 3 by position and
        /// subscribing each to the matching ValueUpdated handler. Values are assigned before
        /// subscribing, so building raises no events. An empty input list leaves that collection
        /// empty.
        /// </summary>
        private void SetHeaders(List<double> columnHeaders, List<double> rowHeaders)
        {
            ColumnHeaders.Clear();
            for (int i = 0; i < columnHeaders.Count; i++)
            {
                var newColumn = new TableHeaderCreationViewModel()
                                    {
                                        Name = (i + 1).ToString(),
                                        Value = Convert.ToDecimal(columnHeaders[i])
                                    };
                newColumn.ValueUpdated += columnHeader_ValueUpdated;
                ColumnHeaders.Add(newColumn);
            }
            RowHeaders.Clear();
            for (int i = 0; i < rowHeaders.Count; i++)
            {
                var newRow = new TableHeaderCreationViewModel()
                {
                    Name = (i + 1).ToString(),
                    Value = Convert.ToDecimal(rowHeaders[i])
                };
                newRow.ValueUpdated += rowHeader_ValueUpdated;
                RowHeaders.Add(newRow);
            }
        }

        /// <summary>
        /// Header edits in either list only signal StatusUpdated. PopulateCustomTable reads the
        /// header values later.
        /// </summary>
        private void rowHeader_ValueUpdated(object sender, EventArgs e)
        {
            RaiseStatusUpdated();
        }

        private void columnHeader_ValueUpdated(object sender, EventArgs e)
        {
            RaiseStatusUpdated();
        }

        /// <summary>
        /// Fires only when there is a subscriber and no load or rebuild is under way.
        /// </summary>
        private void RaiseStatusUpdated()
        {
            if (StatusUpdated != null && !_loadingInProgress)
            {
                StatusUpdated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called on a switch to custom. It sets CustomColumnCount to the current header count
        /// under the flag, so the setter does not resize the list it was just matched to.
        /// </summary>
        private void UpdateCustomColumnHeadersFromStandard()
        {
            _loadingInProgress = true;
            CustomColumnCount = ColumnHeaders.Count;
            _loadingInProgress = false;
        }

        /// <summary>
        /// Trims headers from the end or appends zero-valued ones until the list matches the count,
        /// then writes the count back as a whole number. Example: CustomColumnCount 2.5 with no
        /// headers appends three (2.5 &gt; 2 still holds), and the count is reset to 3. A negative
        /// count removes every header and becomes 0.
        /// </summary>
        private void UpdateCustomColumnHeaders()
        {
            _loadingInProgress = true;
            while (_customColumnCount < ColumnHeaders.Count)
            {
                ColumnHeaders.RemoveAt(ColumnHeaders.Count - 1);
            }
            while (_customColumnCount > ColumnHeaders.Count)
            {
                var newColumn = new TableHeaderCreationViewModel()
                                    {
                                        Name = (ColumnHeaders.Count + 1).ToString(),
                                        Value = 0
                                    };
                newColumn.ValueUpdated += columnHeader_ValueUpdated;
                ColumnHeaders.Add(newColumn);
            }
            CustomColumnCount = ColumnHeaders.Count;
            _loadingInProgress = false;
        }

        private void UpdateCustomRowHeadersFromStandard()
        {
            _loadingInProgress = true;
            CustomRowCount = RowHeaders.Count;
            _loadingInProgress = false;
        }

        /// <summary>
        /// Row counterpart of UpdateCustomColumnHeaders, with the same trimming and rounding rules.
        /// </summary>
        private void UpdateCustomRowHeaders()
        {
            _loadingInProgress = true;
            while (_customRowCount < RowHeaders.Count)
            {
                RowHeaders.RemoveAt(RowHeaders.Count-1);
            }
            while (_customRowCount > RowHeaders.Count)
            {
                var newColumn = new TableHeaderCreationViewModel()
                {
                    Name = (RowHeaders.Count + 1).ToString(),
                    Value = 0
                };
                newColumn.ValueUpdated += columnHeader_ValueUpdated;
                RowHeaders.Add(newColumn);
            }
            CustomRowCount = RowHeaders.Count;
            _loadingInProgress = false;
        }

        /// <summary>
        /// Generates column headers only when the increment moves start toward end. Values run from
        /// ColumnStart by ColumnIncrement while not past ColumnEnd, capped at 22 headers. Example:
        /// start 10, increment 5, end 20 gives 10, 15 and 20, named 1 to 3. Start 0, increment 1,
        /// end 100 stops after the values 0 to 21.
        /// </summary>
        private void UpdateStandardColumnHeadersFromStart()
        {
            _loadingInProgress = true;
            ColumnHeaders.Clear();
            if ((ColumnStart < ColumnEnd && ColumnIncrement > 0) || (ColumnStart > ColumnEnd && ColumnIncrement < 0))
            {
                var counter = 1;
                for (decimal i = ColumnStart; counter <= 22 && (ColumnIncrement > 0 ? i <= ColumnEnd : i >= ColumnEnd); i += ColumnIncrement, counter++)
                {
                    var newColumn = new TableHeaderCreationViewModel()
                    {
                        Name = (counter).ToString(),
                        Value = i
                    };
                    newColumn.ValueUpdated += columnHeader_ValueUpdated;
                    ColumnHeaders.Add(newColumn);
                }
            }
            // A zero increment, an increment pointing away from end, or start equal to end still
            // yields one header holding ColumnStart, so the list is never empty after a rebuild.
            if (ColumnHeaders.Count == 0)
            {
                var newColumn = new TableHeaderCreationViewModel()
                {
                    Name = "1",
                    Value = ColumnStart
                };
                newColumn.ValueUpdated += columnHeader_ValueUpdated;
                ColumnHeaders.Add(newColumn);
            }
            _loadingInProgress = false;
        }
        /// <summary>
        /// Row counterpart of the column generator, with the same direction check, 22-header cap
        /// and single-header fallback.
        /// </summary>
        private void UpdateStandardRowHeadersFromStart()
        {
            _loadingInProgress = true;
            RowHeaders.Clear();
            if ((RowStart < RowEnd && RowIncrement > 0) || (RowStart > RowEnd && RowIncrement < 0))
            {
                var counter = 1;
                for (decimal i = RowStart; counter <= 22 && (RowIncrement > 0 ? i <= RowEnd : i >= RowEnd); i += RowIncrement, counter++)
                {
                    var newColumn = new TableHeaderCreationViewModel()
                    {
                        Name = (counter).ToString(),
                        Value = i
                    };
                    newColumn.ValueUpdated += rowHeader_ValueUpdated;
                    RowHeaders.Add(newColumn);
                }
            }
            if (RowHeaders.Count == 0)
            {
                var newColumn = new TableHeaderCreationViewModel()
                {
                    Name = "1",
                    Value = RowStart
                };
                newColumn.ValueUpdated += rowHeader_ValueUpdated;
                RowHeaders.Add(newColumn);
            }
            _loadingInProgress = false;
        }

        /// <summary>
        /// Writes the edited state back into customTable: header values and range bounds as
        /// doubles, IsCustom with null treated as false, and the custom counts truncated to int.
        /// Both header lists on customTable are cleared first, so they hold exactly the current
        /// header values in order.
        /// </summary>
        public void PopulateCustomTable(ref CustomTableViewModel customTable)
        {
            customTable.IsCustom = IsCustom.GetValueOrDefault();
            customTable.ColumnHeaders.Clear();
            foreach (var column in ColumnHeaders)
            {
                customTable.ColumnHeaders.Add(Convert.ToDouble(column.Value));
            }
            customTable.RowHeaders.Clear();
            foreach (var row in RowHeaders)
            {
                customTable.RowHeaders.Add(Convert.ToDouble(row.Value));
            }
            customTable.ColumnStart = Convert.ToDouble(ColumnStart);
            customTable.ColumnIncrement = Convert.ToDouble(ColumnIncrement);
            customTable.ColumnEnd = Convert.ToDouble(ColumnEnd);
            customTable.RowStart = Convert.ToDouble(RowStart);
            customTable.RowIncrement = Convert.ToDouble(RowIncrement);
            customTable.RowEnd = Convert.ToDouble(RowEnd);
            customTable.CustomColumnCount = (int)CustomColumnCount;
            customTable.CustomRowCount = (int)CustomRowCount;
        }
    }
}
