/*
 * Reads, saves and creates a user's account details, opening a StateDataManager for each call and
 * disposing it when the call ends. The user's chosen tables are stored as one comma-separated
 * string of Guids. Reading splits and checks that string into view-model lists, and saving
 * rebuilds it from the view model's ids. Either way a table id is kept only when GetCustomTable
 * finds the table and its UserId matches the caller, so ids of missing or foreign tables are
 * dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SelectBusiness.Abstract;
using DataManager;
using SelectBusiness.ViewModels;
using Omu.ValueInjecter;
using SelectBusiness.SelectObjects;
using SelectConfiguration;

namespace DataManager.Concrete
{
    public class WebUserRepository : IUserRepository
    {
        protected ISelectData _data;
        protected ISelectData Data
        {
            get
            {
                return _data;
            }
        }

        public WebUserRepository(ISelectData data)
            : base()
        {
            _data = data;
        }

        public UserDetailsViewModel GetUserDetails(Guid userId)
        {
            UserDetailsViewModel viewModel = new UserDetailsViewModel();
            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), userId, Data))
            {
                if (manager.User != null)
                {
                    viewModel.InjectFrom(manager.User);
                    // MeasurementUnits is stored as an int, so it is cast to the enum here rather
                    // than copied by InjectFrom, which matches on both name and type.
                    viewModel.Units = (MeasurementUnits)manager.User.MeasurementUnits;
                    List<SelectedTableViewModel> compTables = new List<SelectedTableViewModel>();
                    List<SelectedTableViewModel> condUnitTables = new List<SelectedTableViewModel>();
                    if (manager.User.SelectedTableIds != null)
                    {
                        // RemoveEmptyEntries drops gaps, so "A,,B" yields two ids, and TryParse
                        // then skips any entry that is not a valid Guid.
                        string[] stringIds = manager.User.SelectedTableIds.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                        foreach (string stringId in stringIds)
                        {
                            Guid tableId;
                            if (Guid.TryParse(stringId, out tableId))
                            {
                                // make sure it's valid (must exist and be owned by this user)
                                CustomTable table = manager.GetCustomTable(tableId);
                                if (table != null && table.UserId == userId)
                                {
                                    viewModel.SelectedTableIds.Add(tableId);
                                    SelectedTableViewModel tableVm = new SelectedTableViewModel()
                                    {
                                        SelectedTableId = table.ID,
                                        Units = (MeasurementUnits)table.Units
                                    };
                                    // Each accepted table goes into exactly one list, either
                                    // condensing-unit tables or compressor tables, and its id has
                                    // already been added to SelectedTableIds.
                                    if (table.IsCondensingUnitTable)
                                    {
                                        condUnitTables.Add(tableVm);
                                    }
                                    else
                                    {
                                        compTables.Add(tableVm);
                                    }
                                }
                            }
                        }
                    }
                    // Both setters run even when no ids were stored, and then they receive empty
                    // arrays.
                    viewModel.SetCompTables(compTables.ToArray());
                    viewModel.SetCondUnitTables(condUnitTables.ToArray());
                }
                else
                {
                    // A missing account gives null instead of an empty view model.
                    viewModel = null;
                }
            }

            return viewModel;
        }

        public void SaveUserDetails(UserDetailsViewModel userDetails, Guid userId)
        {
            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), userId, Data))
            {
                manager.User.InjectFrom(userDetails);
                manager.User.MeasurementUnits = (int)userDetails.Units;
                StringBuilder builder = new StringBuilder();
                foreach (Guid tableId in userDetails.SelectedTableIds)
                {
                    CustomTable table = manager.GetCustomTable(tableId);
                    if (table != null && table.UserId == userId)
                    {
                        // The comma goes before every accepted id after the first, so ids A, B
                        // (not owned) and C save as "A,C" with no stray separators, and an empty
                        // list saves as an empty string.
                        if (builder.Length > 0) builder.Append(",");
                        builder.Append(tableId);
                    }
                }
                manager.User.SelectedTableIds = builder.ToString();
                manager.CommitChanges();
            }
        }

        public void CreateUserDetails(UserDetailsViewModel userDetails, Guid userId)
        {
            // This constructor takes no userId because NewUserAccount creates the account before
            // CommitChanges persists it.
            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), Data))
            {
                manager.NewUserAccount(userId, userDetails);
                manager.CommitChanges();
            }
        }
    }
}
