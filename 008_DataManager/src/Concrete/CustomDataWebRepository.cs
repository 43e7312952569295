/*
 * Implements the custom data repository on top of the database. Every public method opens its own
 * StateDataManager with the configured connection string, a user id and the shared ISelectData,
 * does one operation, and disposes the manager when the using block ends, so no state is carried
 * between calls. Reads copy stored entities into models, turning comma-separated text columns into
 * lists of numbers. Writes hand the model to the manager and commit in the same block. The Save
 * methods do nothing because each write already commits within its own call.
 */
using System;
using System.Collections.Generic;
using Omu.ValueInjecter;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectConfiguration;

namespace DataManager.Concrete
{
    /// <summary>
    /// Provides access to the custom families.
    /// </summary>
    public class CustomDataWebRepository : ICustomDataRepository
    {
        #region Variables

        /// <summary>
        /// Store data.
        /// </summary>
        protected ISelectData _data;

        /// <summary>
        /// Gets store data.
        /// </summary>
        public ISelectData Data
        {
            get { return _data; }
        }
        #endregion Variables

        #region Constructor

        /// <summary>
        /// Custom data repository constructor.
        /// </summary>
        /// <param name="data">Data store.</param>
        public CustomDataWebRepository(ISelectData data)
        {
            // The store is kept as given, with no null check here, and is passed to every
            // StateDataManager this class creates.
            _data = data;
        }

        #endregion

        #region ICustomDataRepository implementation

        #region Family data

        /// <summary>
        /// CustomFamilyCountForUser implementation.
        /// </summary>
        /// <param name="userId">User Id.</param>
        /// <returns>Number of custom families for user.</returns>
        public int CustomFamilyCountForUser(Guid userId)
        {
            // The default of 0 is always overwritten inside the using block. If the query throws,
            // the manager is still disposed and nothing is returned.
            var count = 0;

            // Each call builds a fresh manager, so counts always come from a new query and never
            // from state left by an earlier call.
            using (var contextManager = new StateDataManager(Config.ConnectionString(), userId, this.Data))
            {
                count = contextManager.CustomFamilyCountForUser(userId);
            }
            return count;
        }

        /// <summary>
        /// CustomFamilyNameExistsForUser implementation.
        /// </summary>
        /// <param name="userId">User id.</param>
        /// <param name="name">Name to check.</param>
        /// <returns>True if name exists, false if name doesn't exist.</returns>
        public bool CustomFamilyNameExistsForUser(Guid userId, string name)
        {
            // Despite its name, this variable holds the true or false answer from the manager. How
            // names are compared, for example whether case matters, is decided by the manager and
            // not here.
            var count = false;

            using (var contextManager = new StateDataManager(Config.ConnectionString(), userId, this.Data))
            {
                count = contextManager.CustomFamilyNameExistsForUser(userId, name);
            }
            return count;
        }

        /// <summary>
        /// GetCustomFamily implement.
        /// </summary>
        /// <param name="userId">User Id.</param>
        /// <param name="customFamilyId">Id of custom family.</param>
        /// <returns>Custom family model.</returns>
        public CustomFamilyModel GetCustomFamily(Guid userId, Guid customFamilyId)
        {
            // This stays null when the manager finds no family with the id, so callers must handle
            // a null result.
            CustomFamilyModel customFamilyModel = null;

            using (var contextManager = new StateDataManager(Config.ConnectionString(), userId, this.Data))
            {
                // The lookup receives only the family id. The userId is used only to construct the
                // manager.
                var customFamily = contextManager.GetCustomFamily(customFamilyId);
                if (customFamily != null)
                {
                    customFamilyModel = new CustomFamilyModel();
                    customFamilyModel.ID = customFamily.ID;
                    customFamilyModel.UserId = customFamily.UserId;
                    customFamilyModel.Name = customFamily.Name;
                    // Base model indexes are stored as one comma-separated string, which must not
                    // be null for Split to run. RemoveEmptyEntries drops blanks. For example,
                    // "3,,7,x" splits into "3", "7" and "x".
                    var stringIndexes = customFamily.BaseModelIndexes.Split(new string[] { "," },
                                StringSplitOptions.RemoveEmptyEntries);
                    foreach (var stringIndex in stringIndexes)
                    {
                        int index = 0;
                        // Entries that fail to parse are skipped silently, so "3,,7,x" yields [3,
                        // 7]. The list can therefore be shorter than the stored text suggests.
                        // Parsing uses the current culture.
                        if (int.TryParse(stringIndex, out index))
                        {
                            customFamilyModel.BaseModelIndexes.Add(index);
                        }
                    }

                }
            }
            return customFamilyModel;
        }

        /// <summary>
        /// GetCustomFamiliesForUser implementation.
        /// </summary>
        /// <param name="userId">User Id.</param>
        /// <returns>List of custom family models.</returns>
        public List<CustomFamilyModel> GetCustomFamiliesForUser(Guid userId)
        {
            // An empty list is returned when the user has no families, so the result is never
            // null.
            var customFamilyModels = new List<CustomFamilyModel>();

            using (var contextManager = new StateDataManager(Config.ConnectionString(), userId, this.Data))
            {
                var customFamilies = contextManager.GetCustomFamiliesForUser(userId);
                // This conversion repeats the one in GetCustomFamily. If the stored index format
                // changes, both places must change together.
                foreach (var customFamily in customFamilies)
                {
                    var customFamilyModel = new CustomFamilyModel();
                    customFamilyModel.ID = customFamily.ID;
                    customFamilyModel.UserId = customFamily.UserId;
                    customFamilyModel.Name = customFamily.Name;

                    var stringIndexes = customFamily.BaseModelIndexes.Split(new string[] { "," },
                                StringSplitOptions.RemoveEmptyEntries);

                    foreach (var stringIndex in stringIndexes)
                    {
                        int index = 0;
                        if (int.TryParse(stringIndex, out index))
                        {
                            customFamilyModel.BaseModelIndexes.Add(index);
                        }
                    }

                    // Models are added in the order the manager returned the families. No sorting
                    // is done here.
                    customFamilyModels.Add(customFamilyModel);
                }
            }
            return customFamilyModels;
        }

        /// <summary>
        /// CreateCustomFamily implementation.
        /// </summary>
        /// <param name="customFamily">Custom family model.</param>
        public void CreateCustomFamily(CustomFamilyModel customFamily)
        {
            // The user context comes from the model's own UserId and not from a separate
            // parameter, so that field must be set before calling.
            using (var contextManager = new StateDataManager(Config.ConnectionString(), customFamily.UserId, this.Data))
            {
                contextManager.CreateCustomFamily(customFamily);

                // The commit happens before the manager is disposed at the end of the using block,
                // so the create and its commit share one manager instance.
                contextManager.CommitChanges();
            }
        }

        /// <summary>
        /// UpdateCustomFamily implementation.
        /// </summary>
        /// <param name="customFamily">Custom family model.</param>
        public void UpdateCustomFamily(CustomFamilyModel customFamily)
        {
            using (var contextManager = new StateDataManager(Config.ConnectionString(), customFamily.UserId, this.Data))
            {
                // The model's UserId selects the manager's user, as in CreateCustomFamily.
                contextManager.UpdateCustomFamily(customFamily);
                // Committed right away. SaveCustomFamilies adds nothing after this.
                contextManager.CommitChanges();
            }
        }

        /// <summary>
        /// DeleteCustomFamily implementation.
        /// </summary>
        /// <param name="customFamilyId">Custom family id.</param>
        public void DeleteCustomFamily(Guid userId, Guid customFamilyId)
        {
            using (var contextManager = new StateDataManager(Config.ConnectionString(), userId, this.Data))
            {
                // Only the family id is passed for the delete. The userId is used just to build
                // the manager.
                contextManager.DeleteCustomFamily(customFamilyId);
                // The delete is committed in the same block, before disposal.
                contextManager.CommitChanges();
            }
        }

        /// <summary>
        /// SaveCustomFamilies implementation.
        /// </summary>
        public void SaveCustomFamilies()
        {
            //Do nothing
        }

        #endregion Family data

        #region Table Data

        /// <summary>
        /// CustomTableCountForUser implementation.
        /// </summary>
        /// <param name="userId">User Id.</param>
        /// <returns>Number of custom tables for user.</returns>
        public int CustomTableCountForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitTable)
        {
            var count = 0;

            using (var contextManager = new StateDataManager(Config.ConnectionString(), userId, this.Data))
            {
                // The manager takes the flag before the units, which is the reverse of this
                // method's own parameter order. Keep the arguments matched by meaning when
                // editing.
                count = contextManager.CustomTableCountForUser(userId, isCondensingUnitTable, units);
            }
            return count;
        }

        /// <summary>
        /// CustomTableNameExistsForUser implementation.
        /// </summary>
        /// <param name="userId">User id.</param>
        /// <param name="name">Name to check.</param>
        /// <returns>True if name exists, false if name doesn't exist.</returns>
        public bool CustomTableNameExistsForUser(Guid userId, string name, MeasurementUnits units, bool isCondensingUnitTable)
        {
            // As with families, this bool is named count but carries the exists answer.
            bool count = false;

            using (var contextManager = new StateDataManager(Config.ConnectionString(), userId, this.Data))
            {
                // Here the manager's parameter order matches this method's: name, units, then the
                // table-type flag.
                count = contextManager.CustomTableNameExistsForUser(userId, name, units, isCondensingUnitTable);
            }
            return count;
        }

        /// <summary>
        /// GetCustomTable implement.
        /// </summary>
        /// <param name="userId">User Id.</param>
        /// <param name="customTableId">Id of custom table.</param>
        /// <returns>Custom table model.</returns>
        public CustomTableModel GetCustomTable(Guid userId, Guid customTableId)
        {
            // This stays null when no table has the id, which callers must handle.
            CustomTableModel customTableModel = null;

            using (var contextManager = new StateDataManager(Config.ConnectionString(), userId, this.Data))
            {
                var customTable = contextManager.GetCustomTable(customTableId);
                if (customTable != null)
                {
                    // Units is cast straight from the stored value to MeasurementUnits. No range
                    // check is made, so a stored number outside the enum's named members passes
                    // through unchanged.
                    customTableModel = new CustomTableModel()
                    {
                        ID = customTable.ID,
                        UserId = customTable.UserId,
                        Name = customTable.Name,
                        ColumnEnd = customTable.ColumnEnd,
                        ColumnIncrement = customTable.ColumnIncrement,
                        ColumnStart = customTable.ColumnStart,
                        RowStart = customTable.RowStart,
                        RowIncrement = customTable.RowIncrement,
                        RowEnd = customTable.RowEnd,
                        IsCondensingUnitTable = customTable.IsCondensingUnitTable,
                        IsCustom = customTable.IsCustom,
                        CustomColumnCount = customTable.CustomColumnCount,
                        CustomRowCount = customTable.CustomRowCount,
                        Units = (MeasurementUnits)customTable.Units
                    };

                    // Column headers are stored as comma-separated doubles and parsed with the
                    // current culture. For example, "10,20.5,abc" gives [10, 20.5], because
                    // entries that fail to parse are skipped.
                    var stringHeaders = customTable.ColumnHeaders.Split(new string[] { "," },
                                StringSplitOptions.RemoveEmptyEntries);

                    foreach (var stringHeader in stringHeaders)
                    {
                        double header = 0;
                        if (double.TryParse(stringHeader, out header))
                        {
                            customTableModel.ColumnHeaders.Add(header);
                        }
                    }

                    // The same variable is reused for the row headers, with the same
                    // skip-on-failure rule.
                    stringHeaders = customTable.RowHeaders.Split(new string[] { "," },
                                StringSplitOptions.RemoveEmptyEntries);

                    foreach (var stringHeader in stringHeaders)
                    {
                        double header = 0;
                        if (double.TryParse(stringHeader, out header))
                        {
                            customTableModel.RowHeaders.Add(header);
                        }
                    }


                }
            }
            // Returns null when not found, otherwise a model with both header lists filled.
            return customTableModel;
        }

        /// <summary>
        /// GetCustomTablesForUser implementation.
        /// </summary>
        /// <param name="userId">User Id.</param>
        /// <returns>List of custom table models.</returns>
        public List<CustomTableModel> GetCustomTablesForUser(Guid userId)
        {
            // This overload applies no filter and returns every table for the user, whatever its
            // units or table type.
            var customTableModels = new List<CustomTableModel>();

            using (var contextManager = new StateDataManager(Config.ConnectionString(), userId, this.Data))
            {
                var customTables = contextManager.GetCustomTablesForUser(userId);
                // A zero count would give an empty list from GetModelsForCustomTables anyway. The
                // check only skips that call, and the result is an empty list, never null.
                if (customTables.Count > 0)
                {
                    customTableModels.AddRange(GetModelsForCustomTables(customTables));
                }
            }
            return customTableModels;
        }

        /// <summary>
        /// Gets list of CustomTableModels for a given user.
        /// </summary>
        /// <param name="userId">User id.</param>
        /// <param name="isCondensingUnitTable">True for Condensing Unit performance tables, otherwise false for Split System Indoor Unit Performance Tables.</param>
        /// <returns>A list of CustomTableModels for a given user.</returns>
        public List<CustomTableModel> GetCustomTablesForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitTable)
        {
            var customTableModels = new List<CustomTableModel>();

            using (var contextManager = new StateDataManager(Config.ConnectionString(), userId, Data))
            {
                // The manager filters by units and table type here, unlike the unfiltered overload
                // above.
                var customTables = contextManager.GetCustomTablesForUser(userId, units, isCondensingUnitTable);
                if (customTables.Count > 0)
                {
                    // The conversion is shared with the unfiltered overload through
                    // GetModelsForCustomTables.
                    customTableModels.AddRange(GetModelsForCustomTables(customTables));
                }
            }

            return customTableModels;
        }

        /// <summary>
        /// Converts stored tables into models in input order, parsing column and row headers from
        /// comma-separated text and dropping any entry that is not a valid double. GetCustomTable
        /// repeats this mapping inline, so changes to the table fields must be made in both places.
        /// </summary>
        protected List<CustomTableModel> GetModelsForCustomTables(List<CustomTable> customTables)
        {
            var customTableModels = new List<CustomTableModel>();

            foreach (var customTable in customTables)
            {
                var customTableModel = new CustomTableModel()
                {
                    ID = customTable.ID,
                    UserId = customTable.UserId,
                    Name = customTable.Name,
                    ColumnEnd = customTable.ColumnEnd,
                    ColumnIncrement = customTable.ColumnIncrement,
                    ColumnStart = customTable.ColumnStart,
                    RowStart = customTable.RowStart,
                    RowIncrement = customTable.RowIncrement,
                    RowEnd = customTable.RowEnd,
                    IsCondensingUnitTable = customTable.IsCondensingUnitTable,
                    IsCustom = customTable.IsCustom,
                    CustomColumnCount = customTable.CustomColumnCount,
                    CustomRowCount = customTable.CustomRowCount,
                    Units = (MeasurementUnits)customTable.Units
                };

                // A char separator is used here and a string separator for rows. For a single
                // comma both split the text the same way.
                var stringHeaders = customTable.ColumnHeaders.Split(new char[] { ',' },
                                StringSplitOptions.RemoveEmptyEntries);

                foreach (var stringHeader in stringHeaders)
                {
                    double header = 0;
                    if (double.TryParse(stringHeader, out header))
                    {
                        customTableModel.ColumnHeaders.Add(header);
                    }
                }

                // Row headers follow the same rule. For example, ",5,,10" gives [5, 10].
                stringHeaders = customTable.RowHeaders.Split(new string[] { "," },
                            StringSplitOptions.RemoveEmptyEntries);

                foreach (var stringHeader in stringHeaders)
                {
                    double header = 0;
                    if (double.TryParse(stringHeader, out header))
                    {
                        customTableModel.RowHeaders.Add(header);
                    }
                }

                // One model is added per input table, so the output count equals the input count.
                customTableModels.Add(customTableModel);
            }

            return customTableModels;
        }

        /// <summary>
        /// CreateCustomTable implementation.
        /// </summary>
        /// <param name="customTable">Custom table model.</param>
        public void CreateCustomTable(CustomTableModel customTable)
        {
            // The manager's user comes from the model's UserId.
            using (var contextManager = new StateDataManager(Config.ConnectionString(), customTable.UserId, this.Data))
            {
                contextManager.CreateCustomTable(customTable);

                // The commit runs before disposal. SaveCustomTables adds nothing after this.
                contextManager.CommitChanges();
            }
        }

        /// <summary>
        /// UpdateCustomTable implementation.
        /// </summary>
        /// <param name="customTable">Custom table model.</param>
        public void UpdateCustomTable(CustomTableModel customTable)
        {
            using (var contextManager = new StateDataManager(Config.ConnectionString(), customTable.UserId, this.Data))
            {
                // The update and its commit share one manager instance.
                contextManager.UpdateCustomTable(customTable);
                contextManager.CommitChanges();
            }
        }

        /// <summary>
        /// DeleteCustomTable implementation.
        /// </summary>
        /// <param name="customTableId">Custom table id.</param>
        public void DeleteCustomTable(Guid userId, Guid customTableId)
        {
            using (var contextManager = new StateDataManager(Config.ConnectionString(), userId, this.Data))
            {
                // The delete receives only the table id. The userId only builds the manager.
                contextManager.DeleteCustomTable(customTableId);
                contextManager.CommitChanges();
            }
        }

        /// <summary>
        /// SaveCustomTables implementation.
        /// </summary>
        public void SaveCustomTables()
        {
            //Do nothing
        }

        #endregion Table Data

        #region Custom Loads

        /// <summary>
        /// GetCustomLoadsForLocation implement.
        /// </summary>
        /// <param name="userId">User Id.</param>
        /// <param name="location">Location of custom loads.</param>
        /// <returns>Custom load model.</returns>
        public CustomLoadsModel GetCustomLoadsForLocation(Guid userId, string location)
        {
            // This stays null when the user has no loads stored for the location.
            CustomLoadsModel customLoadsModel = null;

            using (var contextManager = new StateDataManager(Config.ConnectionString(), userId, this.Data))
            {
                // Loads are looked up by both user and location string.
                var customLoads = contextManager.GetCustomLoadsForLocation(userId, location);
                if (customLoads != null)
                {
                    customLoadsModel = new CustomLoadsModel();

                    customLoadsModel.ID = customLoads.ID;
                    customLoadsModel.UserId = customLoads.UserId;
                    customLoadsModel.Location = customLoads.Location;

                    // Day loads are stored as comma-separated text. Unlike the header parsing,
                    // entries that fail to parse are kept as 0 rather than dropped.
                    var stringDayLoads = customLoads.DayLoads.Split(new string[] { "," },
                                StringSplitOptions.RemoveEmptyEntries);

                    foreach (var stringDayLoad in stringDayLoads)
                    {
                        double dayLoad = 0;
                        // The TryParse result is ignored. On failure dayLoad is set to 0, so
                        // "5,x,7" yields [5, 0, 7] and the entry count matches the stored
                        // non-empty entries.
                        double.TryParse(stringDayLoad, out dayLoad);
                        customLoadsModel.DayLoads.Add(dayLoad);
                    }

                    // Night load percentages use the same keep-as-zero rule, so each stored entry
                    // keeps its position.
                    var nightLoads = customLoads.NightLoadPercentages.Split(new string[] { "," },
                                StringSplitOptions.RemoveEmptyEntries);

                    foreach (var stringNightLoad in nightLoads)
                    {
                        double nightLoad = 0;
                        double.TryParse(stringNightLoad, out nightLoad);
                        // A value that fails to parse is added as 0 here too, and no range check
                        // is made on the percentages.
                        customLoadsModel.NightLoadPercentages.Add(nightLoad);
                    }
                }
            }
            return customLoadsModel;
        }

        /// <summary>
        /// CreateCustomLoads implementation.
        /// </summary>
        /// <param name="customLoads">Custom load model.</param>
        public void CreateCustomLoads(CustomLoadsModel customLoads)
        {
            // The model's UserId selects the manager's user for the insert.
            using (var contextManager = new StateDataManager(Config.ConnectionString(), customLoads.UserId, this.Data))
            {
                contextManager.CreateCustomLoads(customLoads);
                // The commit runs inside the block. SaveCustomLoads is empty, so nothing else is
                // needed.
                contextManager.CommitChanges();
            }
        }

        /// <summary>
        /// UpdateCustomLoads implementation.
        /// </summary>
        /// <param name="customLoads">Custom load model.</param>
        public void UpdateCustomLoads(CustomLoadsModel customLoads)
        {
            using (var contextManager = new StateDataManager(Config.ConnectionString(), customLoads.UserId, this.Data))
            {
                // The update and its commit share one manager instance before disposal.
                contextManager.UpdateCustomLoads(customLoads);
                contextManager.CommitChanges();
            }
        }

        /// <summary>
        /// DeleteCustomLoadsForLocation implementation.
        /// </summary>
        /// <param name="userId">User Id.</param>
        /// <param name="location">Location of custom loads.</param>
        public void DeleteCustomLoadsForLocation(Guid userId, string location)
        {
            using (var contextManager = new StateDataManager(Config.ConnectionString(), userId, this.Data))
            {
                // The delete targets the user and location pair, not an id.
                contextManager.DeleteCustomLoadsForLocation(userId, location);
                // The commit happens before the manager is disposed.
                contextManager.CommitChanges();
            }
        }

        /// <summary>
        /// SaveCustomLoads implementation.
        /// </summary>
        public void SaveCustomLoads()
        {
            //Do nothing
        }
        #endregion Custom Loads

        #endregion ICustomDataRepository implementation
    }
}
