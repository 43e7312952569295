/*
 * Backs a view for choosing among a user's tables for one measurement unit and one table type,
 * either normal or condensing unit. The list always starts with a standard option whose ID is
 * Guid.Empty, followed by the user's custom tables from the view model factory. Changing
 * SelectedUnits or IsCondensingUnitView reloads the list. Create, delete and make-default calls go
 * through the data and user managers and then reload the list too.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using DevExpress.Mvvm;
using SelectBusiness.ViewModels;
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;

namespace SelectDesktop.ViewModels
{
    public class CustomTableSelectionViewModel : BindableBase
    {
        protected IViewModelFactory ViewModelFactory { get; private set; }
        protected ICustomDataManager CustomDataManager { get; private set; }
        protected IUserManager UserManager { get; private set; }

        private Guid _userId;
		private string _standardTableName;

        /// <summary>
        /// Fields are assigned before PopulateUnits because setting SelectedUnits reloads the
        /// tables using _userId and the factory. The table type goes straight into the field,
        /// skipping the reload its setter would do. The loop afterwards may switch to the units
        /// matching defaultUnits, which reloads again.
        /// </summary>
        public CustomTableSelectionViewModel(IViewModelFactory viewModelFactory, ICustomDataManager customDataManager, IUserManager userManager, bool isCondensingUnitView, Guid userId, MeasurementUnits defaultUnits, string standardTableName)
        {
            _userId = userId;
			_standardTableName = standardTableName;
            CustomTables = new ObservableCollection<CustomTableOptionViewModel>();
            AvailableUnits = new ObservableCollection<MeasurementUnitViewModel>();
            ViewModelFactory = viewModelFactory;
            CustomDataManager = customDataManager;
            UserManager = userManager;
            _isCondensingUnitView = isCondensingUnitView;
            PopulateUnits();
            foreach (var unit in AvailableUnits)
            {
                if (unit.Units == defaultUnits)
                {
                    SelectedUnits = unit;
                }
            }
        }

        public void PopulateCustomTables(Guid userId)
        {
            var customTables = ViewModelFactory.GetCustomTablesForUser(userId, SelectedUnits.Units, IsCondensingUnitView);
            PopulateCustomTables(customTables);
        }

        /// <summary>
        /// Rebuilds the options and keeps the current selection wherever a custom table with the
        /// same ID still exists. DefaultTableName ends as the standard name unless a custom table
        /// is the stored selection; if the stored ID matches a table named Cold Room, it becomes
        /// Cold Room.
        /// </summary>
        private void PopulateCustomTables(CustomTablesViewModel customTables)
        {
            var currentSelectedTableId = SelectedTable != null ? SelectedTable.ID : Guid.Empty;

            CustomTables.Clear();

            DefaultTableName = _standardTableName;

            var standardOption = new CustomTableOptionViewModel
            {
                ID = Guid.Empty,
                Name = _standardTableName,
                IsSelected = customTables.SelectedTableID == Guid.Empty,
                IsCustom = false,
                CustomTable = null
            };

            CustomTables.Add(standardOption);

            CustomTableOptionViewModel customTableOption;

            foreach (var customTable in customTables.CustomTables)
            {
                customTableOption = new CustomTableOptionViewModel
                {
                    ID = customTable.ID,
                    Name = customTable.Name,
                    IsSelected = customTable.ID == customTables.SelectedTableID,
                    IsCustom = true,
                    CustomTable = customTable
                };

                if(customTableOption.IsSelected)
                { DefaultTableName = customTableOption.Name; }

                CustomTables.Add(customTableOption);

                if (customTable.ID == currentSelectedTableId)
                {
                    SelectedTable = customTableOption;
                }
            }

            // AllowAddTable depends on the list count, so its change is announced after every
            // rebuild.
            RaisePropertyChanged("AllowAddTable");
        }

        private void PopulateUnits()
        {
            var availableUnits = ViewModelFactory.GetAvailableUnits();

            AvailableUnits.Clear();

            foreach (var availableUnit in availableUnits)
            {
                AvailableUnits.Add(availableUnit);
            }

            // The first unit is only a fallback when none is set yet; assigning it triggers a
            // table load.
            if (SelectedUnits == null && AvailableUnits.Count > 0)
            {
                SelectedUnits = AvailableUnits[0];
            }
        }

        /// <summary>
        /// Compares trimmed, lower-cased names, and the standard option counts too, so ' cold room
        /// ' matches an existing Cold Room.
        /// </summary>
        public bool CustomTableNameExists(string name)
        {
            return CustomTables.Any(customTable => customTable.Name.ToLower().Trim().Equals(name.ToLower().Trim()));
        }

        /// <summary>
        /// Creates an empty table for the current units and type through the data manager, then
        /// reloads the list from the factory.
        /// </summary>
        public void AddNewCustomTable(Guid userId, string name)
        {
            var defaultTableId = Guid.NewGuid();

            var emptyCustomTable = new CustomTableViewModel(userId, SelectedUnits.Units, IsCondensingUnitView, name);

            CustomDataManager.CreateCustomTableForUser(userId, emptyCustomTable);

            PopulateCustomTables(ViewModelFactory.GetCustomTablesForUser(userId, SelectedUnits.Units, IsCondensingUnitView));
            foreach(var table in CustomTables)
            {
                if(table.ID == defaultTableId)
                { SelectedTable = table; }
            }
        }

        /// <summary>
        /// Stores the selected ID, or Guid.Empty when nothing is selected, as the user's choice for
        /// the current units and type. It then saves the user, reloads and reselects by ID; unlike
        /// a plain reload, this can reselect the standard option.
        /// </summary>
        public void SetCurrentSelectedTableAsDefault()
        {
            var user = UserManager.GetUserDetails(_userId);
            if(SelectedTable != null)
            { user.SetSelectedTableId(SelectedUnits.Units, IsCondensingUnitView, SelectedTable.ID); }
            else
            { user.SetSelectedTableId(SelectedUnits.Units, IsCondensingUnitView, Guid.Empty); }
            UserManager.SaveUserDetails(user, _userId);

            var selectedItem = SelectedTable != null ? SelectedTable.ID : Guid.Empty;
            PopulateCustomTables(_userId);
            foreach(var table in CustomTables.Where(table=>table.ID == selectedItem))
            {
                SelectedTable = table;
                break;
            }
        }

		public event EventHandler SelectedTableUpdated;

        public string DefaultTableName
        {
            get { return _defaultTableName; }
            set { SetProperty(ref _defaultTableName, value, "DefaultTableName"); }
        }
        private string _defaultTableName;

        public double CustomTablesWidth
        {
            get { return _customTablesWidth; }
            set { SetProperty(ref _customTablesWidth, value, "CustomTablesWidth"); }
        }
        private double _customTablesWidth;

        public bool IsCondensingUnitView
        {
            get { return _isCondensingUnitView; }
            // Every set reloads the list for the new type and also announces TableTypeIndex, which
            // mirrors this flag.
            set 
            {
                SetProperty(ref _isCondensingUnitView, value, "IsCondensingUnitView"); 
                RaisePropertyChanged("TableTypeIndex"); 
                PopulateCustomTables(_userId);
            }
        }
        private bool _isCondensingUnitView;

        /// <summary>
        /// 0 means normal tables and 1 condensing-unit tables; any other value is taken as 0.
        /// </summary>
        public int TableTypeIndex
        {
            get { return IsCondensingUnitView ? 1 : 0; }
            set
            {
                IsCondensingUnitView = (value == 1);
            }
        }

        public CustomTableOptionViewModel SelectedTable
        {
            get { return _selectedTable; }
            // SelectedTableUpdated is raised on every set, with the new option as sender, even
            // when the value did not change.
            set 
            {
                SetProperty(ref _selectedTable, value, "SelectedTable");
                if (SelectedTableUpdated != null)
					SelectedTableUpdated(SelectedTable, EventArgs.Empty);
                RaisePropertyChanged("ShowSelectedTable");
            }
        }
        private CustomTableOptionViewModel _selectedTable;

        public bool ShowSelectedTable
        {
            get { return SelectedTable != null; }
        }

        public ObservableCollection<MeasurementUnitViewModel> AvailableUnits { get; set; }

        public ObservableCollection<CustomTableOptionViewModel> CustomTables { get; set; }

        public MeasurementUnitViewModel SelectedUnits
        {
            get { return _selectedUnits; }
            set { SetProperty(ref _selectedUnits, value, "SelectedUnits"); PopulateCustomTables(_userId); }
        }
        private MeasurementUnitViewModel _selectedUnits;

        /// <summary>
        /// The standard option is counted, so adding stops once four custom tables exist.
        /// </summary>
        public bool AllowAddTable
        {
            get { return CustomTables.Count < 5; }
        }

        /// <summary>
        /// Only custom options carry a CustomTable, so the standard option is never sent for
        /// update.
        /// </summary>
        public void UpdateSelectedTable()
        {
            if ((SelectedTable != null) && (SelectedTable.CustomTable != null))
            {
                CustomDataManager.UpdateCustomTable(SelectedTable.CustomTable);
            }
        }

        public void SaveCustomTables()
        {
            CustomDataManager.SaveCustomTableData();
        }

        /// <summary>
        /// If the deleted table was selected, it is deselected before the reload, so the selection
        /// does not keep the removed option.
        /// </summary>
        public void DeleteCustomTable(Guid userId, CustomTableViewModel customTable)
        {
            CustomDataManager.DeleteCustomTable(userId, customTable.ID);
            if (SelectedTable != null && SelectedTable.ID == customTable.ID)
            { SelectedTable = null; }
            PopulateCustomTables(userId);
        }
    }
}
