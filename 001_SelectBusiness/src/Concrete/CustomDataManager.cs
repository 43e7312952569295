using System;
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.ViewModels;
using Omu.ValueInjecter;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Concrete
{
    /// <summary>
    /// Business-side layer over ICustomDataRepository for one user's custom families, tables and
    /// loads. It maps view models to models and decides which repository save method, if any, each
    /// call makes.
    /// </summary>
    public class CustomDataManager : ICustomDataManager
    {
        /// <summary>
        /// Set once in the constructor and never replaced. Every method dereferences it, so a null
        /// repository fails on first use, not at construction.
        /// </summary>
        private ICustomDataRepository _customData;

        public CustomDataManager(ICustomDataRepository customData)
        {
            this._customData = customData;
        }

        #region Custom Family Methods

        /// <summary>
        /// Returns the number of custom families for the user with the specified ID
        /// </summary>
        /// <param name="userId">The Id of the user to check</param>
        /// <returns>The number of custom families the user has</returns>
        public int CustomFamilyCountForUser(Guid userId)
        {
            return _customData.CustomFamilyCountForUser(userId);
        }

        /// <summary>
        /// Returns true if the custom family name already exists for the specified user
        /// </summary>
        /// <param name="userId">The user to check</param>
        /// <param name="name">The name of the custom family</param>
        /// <returns>True if the custom family name already exists for the specified user</returns>
        public bool CustomFamilyNameExistsForUser(Guid userId, string name)
        {
            return _customData.CustomFamilyNameExistsForUser(userId, name);          
        }

        /// <summary>
        /// Creates a new custom family in the data store for the specified user
        /// </summary>
        /// <param name="userId">The user to create the family for</param>
        /// <param name="customFamily">A view model representing the data for the custom family</param>
        public void CreateCustomFamilyForUser(Guid userId, CustomFamilyViewModel customFamily)
        {
            // The family ID is taken from the view model, not generated here, so the caller must
            // supply one that is unique.
            var model = new CustomFamilyModel();
            model.ID = customFamily.ID;
            // Indexes are copied in AllModels order with no duplicate check, unlike
            // AddModelsToCustomFamily.
            foreach (var m in customFamily.AllModels)
            {
                model.BaseModelIndexes.Add(m.Index);
            }
            model.UserId = userId;
            model.Name = customFamily.Name;

            // This method does not call SaveCustomFamilies.
            _customData.CreateCustomFamily(model);
        }

        /// <summary>
        /// Updates an existing custom family in the data store
        /// </summary>
        /// <param name="customFamily">View model that details the updates for the existing custom family</param>
        public void UpdateCustomFamily(CustomFamilyViewModel customFamily)
        {
            // Looked up by the view model's own UserId and ID. If no family matches, the call does
            // nothing and reports nothing.
            var model = _customData.GetCustomFamily(customFamily.UserId, customFamily.ID);

            if (model != null)
            {
                model.Name = customFamily.Name;
                // Clearing first makes the stored list an exact replacement of AllModels rather
                // than a merge with the old indexes.
                model.BaseModelIndexes.Clear();
                foreach (var m in customFamily.AllModels)
                {
                    model.BaseModelIndexes.Add(m.Index);
                }

                // The fetched model is changed in place and then saved. The repository's
                // UpdateCustomFamily is not called on this path.
                _customData.SaveCustomFamilies();
            }
        }

        /// <summary>
        /// Deletes the custom family from the datastore
        /// </summary>
        /// <param name="userId">The ID of the user to whom the custom family belongs</param>
        /// <param name="customFamilyId">The ID of the custom family that is to be removed</param>
        public void DeleteCustomFamily(Guid userId, Guid customFamilyId)
        {
            _customData.DeleteCustomFamily(userId, customFamilyId);
        }

        /// <summary>
        /// Saves all of the custom family changes to the data store
        /// </summary>
        public void SaveCustomFamilyData()
        {
            _customData.SaveCustomFamilies();
        }

        /// <summary>
        /// Adds the models at the specified indexes to the Custom Family with the specified details
        /// </summary>
        /// <param name="userId">The user to add the models for</param>
        /// <param name="customFamilyId">The ID of the custom family to add the models to</param>
        /// <param name="modelIndexes">An array of indexes of models that are to be added</param>
        public void AddModelsToCustomFamily(Guid userId, Guid customFamilyId, int[] modelIndexes)
        {
            var model = _customData.GetCustomFamily(userId, customFamilyId);

            if (model != null)
            {
                // A null array throws NullReferenceException. An empty array still passes the
                // unchanged model to UpdateCustomFamily.
                foreach (int index in modelIndexes)
                {
                    // Indexes already present are skipped, so each index is held once. Example:
                    // stored {1, 2}, adding [2, 3, 3] leaves {1, 2, 3}.
                    if (false == model.BaseModelIndexes.Contains(index))
                    {
                        model.BaseModelIndexes.Add(index);
                    }
                }

                // Unlike UpdateCustomFamily, no SaveCustomFamilies call is made here.
                _customData.UpdateCustomFamily(model);
            }
        }

        /// <summary>
        /// Removes the models at the specified indexes from the Custom Family with the specified details
        /// </summary>
        /// <param name="userId">The user to remove the models for</param>
        /// <param name="customFamilyId">The ID of the custom family to remove the models from</param>
        /// <param name="modelIndexes">An array of indexes of models that are to be removed</param>
        public void RemoveModelsFromCustomFamily(Guid userId, Guid customFamilyId, int[] modelIndexes)
        {
            var model = _customData.GetCustomFamily(userId, customFamilyId);

            if (model != null)
            {
                foreach (int index in modelIndexes)
                {
                    // Indexes that are not in the family are ignored rather than treated as
                    // errors.
                    if (model.BaseModelIndexes.Contains(index))
                    {
                        model.BaseModelIndexes.Remove(index);
                    }
                }

                _customData.UpdateCustomFamily(model);
            }
        }

        #endregion

        #region Custom Table Methods

        /// <summary>
        /// Returns true if the custom selection table name already exists for the specified user
        /// </summary>
        /// <param name="userId">The user to check</param>
        /// <param name="name">The name of the custom selection table </param>
        /// <param name="isCondensingUnitTable">If true, sets whether to check condensing unit tables</param>
        /// <param name="units">The measurement units</param>
        /// <returns>True if the custom selection table name already exists for the specified user</returns>
        public bool CustomTableNameExistsForUser(Guid userId, string name, bool isCondensingUnitTable, MeasurementUnits units)
        {
            // The repository takes units before the condensing-unit flag. The two types differ, so
            // passing them in the wrong order would not compile.
            return _customData.CustomTableNameExistsForUser(userId, name, units, isCondensingUnitTable);
        }

        /// <summary>
        /// Returns the number of custom selection tables for the user with the specified ID
        /// </summary>
        /// <param name="userId">The Id of the user to check</param>
        /// <param name="isCondensingUnitTable">If true, sets whether to check condensing unit tables</param>
        /// <param name="units">The measurement units</param>
        /// <returns>The number of custom selection tables the user has</returns>
        public int CustomTableCountForUser(Guid userId, bool isCondensingUnitTable, MeasurementUnits units)
        {
            return _customData.CustomTableCountForUser(userId, units, isCondensingUnitTable);
        }

        /// <summary>
        /// Creates a new custom table in the data store for the specified user
        /// </summary>
        /// <param name="userId">The user to create the table for</param>
        /// <param name="customTable">A view model representing the data for the custom table</param>
        public void CreateCustomTableForUser(Guid userId, CustomTableViewModel customTable)
        {          
            // UserId comes from the view model. Units and IsCondensingUnitTable are only set here,
            // because UpdateCustomTable leaves them as stored.
            var model = new CustomTableModel()
            {
                UserId = customTable.UserId,
                ColumnHeaders = customTable.ColumnHeaders,
                RowEnd = customTable.RowEnd,
                RowIncrement = customTable.RowIncrement,
                RowStart = customTable.RowStart,
                CustomColumnCount = customTable.CustomColumnCount,
                CustomRowCount = customTable.CustomRowCount,
                ColumnEnd = customTable.ColumnEnd,
                ColumnIncrement = customTable.ColumnIncrement,
                ColumnStart = customTable.ColumnStart,
                IsCustom = customTable.IsCustom,
                RowHeaders = customTable.RowHeaders,
                Name = customTable.Name,
                Units = customTable.Units,
                IsCondensingUnitTable = customTable.IsCondensingUnitTable
            };

            _customData.CreateCustomTable(model);
        }

        /// <summary>
        /// Updates an existing custom table in the data store
        /// </summary>
        /// <param name="customTable">View model that details the updates for the existing custom table</param>
        public void UpdateCustomTable(CustomTableViewModel customTable)
        {
            // A missing table makes the call a no-op.
            var model = _customData.GetCustomTable(customTable.UserId, customTable.ID);

            if (model != null)
            {
                // Name, headers and grid settings are overwritten. UserId, Units and
                // IsCondensingUnitTable keep their stored values.
                model.ColumnHeaders = customTable.ColumnHeaders;
                model.RowEnd = customTable.RowEnd;
                model.RowIncrement = customTable.RowIncrement;
                model.RowStart = customTable.RowStart;
                model.CustomColumnCount = customTable.CustomColumnCount;
                model.CustomRowCount = customTable.CustomRowCount;
                model.ColumnEnd = customTable.ColumnEnd;
                model.ColumnIncrement = customTable.ColumnIncrement;
                model.ColumnStart = customTable.ColumnStart;
                model.IsCustom = customTable.IsCustom;
                model.RowHeaders = customTable.RowHeaders;
                model.Name = customTable.Name;

                // Unlike the family update, the model goes through UpdateCustomTable and is then
                // saved in the same call.
                _customData.UpdateCustomTable(model);

                _customData.SaveCustomTables();
            }
        }

        /// <summary>
        /// Deletes the custom table from the datastore
        /// </summary>
        /// <param name="userId">The ID of the user to whom the custom table belongs</param>
        /// <param name="customTableId">The ID of the custom table that is to be removed</param>
        public void DeleteCustomTable(Guid userId, Guid customTableId)
        {
            _customData.DeleteCustomTable(userId, customTableId);
        }

        /// <summary>
        /// Saves all of the custom table changes to the data store
        /// </summary>
        public void SaveCustomTableData()
        {
            _customData.SaveCustomTables();
        }

        #endregion

        #region Custom Loads Methods

        /// <summary>
        /// Creates a new set of custom loads in the data store for the specified user
        /// </summary>
        /// <param name="userId">The user to create the loads for</param>
        /// <param name="customLoads">A view model representing the data for the custom loads</param>
        public void CreateCustomLoadsForUser(Guid userId, CustomLoadsViewModel customLoads)
        {
            var model = new CustomLoadsModel
            {
                UserId = customLoads.UserId,
                Location = customLoads.Location
            };

            // Each interval adds one entry to both lists, so DayLoads and NightLoadPercentages
            // stay the same length and share an index. The decimal values are converted to double.
            foreach (var interval in customLoads.Intervals)
            {
                model.DayLoads.Add((double)interval.DayLoad);
                model.NightLoadPercentages.Add((double)interval.NightLoadPercentage);
            }

            _customData.CreateCustomLoads(model);
        }

        /// <summary>
        /// Updates an existing set of custom loads in the data store
        /// </summary>
        /// <param name="customLoads">View model that details the updates for the existing custom loads</param>
        public void UpdateCustomLoads(CustomLoadsViewModel customLoads)
        {
            // Loads are keyed by user and location string, not by an ID. A missing entry is
            // created in the else branch, so this method both updates and creates.
            var model = _customData.GetCustomLoadsForLocation(customLoads.UserId, customLoads.Location);

            if (model != null)
            {
                // Entries are overwritten by position and appended beyond the stored length.
                // Stored entries past the interval count are kept. Example: with 5 stored and 3
                // intervals, entries 0 to 2 are replaced and 3 to 4 stay unchanged.
                for (int i = 0; i < customLoads.Intervals.Count; i++)
                {
                    // Each list is checked on its own, so two lists of unequal length are still
                    // filled position by position.
                    if (model.DayLoads.Count > i)
                    {
                        model.DayLoads[i] = (double)customLoads.Intervals[i].DayLoad;
                    }
                    else
                    {
                        model.DayLoads.Add((double)customLoads.Intervals[i].DayLoad);
                    }

                    if (model.NightLoadPercentages.Count > i)
                    {
                        model.NightLoadPercentages[i] = (double)customLoads.Intervals[i].NightLoadPercentage;
                    }
                    else
                    {
                        model.NightLoadPercentages.Add((double)customLoads.Intervals[i].NightLoadPercentage);
                    }
                }

                // Neither branch calls SaveCustomLoads.
                _customData.UpdateCustomLoads(model);
            }
            else
            {
                // Unlike CreateCustomLoadsForUser, this path also sets Location from the view
                // model.
                var newModel = new CustomLoadsModel();

                newModel.UserId = customLoads.UserId;
                newModel.Location = customLoads.Location;

                foreach (var interval in customLoads.Intervals)
                {
                    newModel.DayLoads.Add((double)interval.DayLoad);
                    newModel.NightLoadPercentages.Add((double)interval.NightLoadPercentage);
                }

                _customData.CreateCustomLoads(newModel);
            }
        }

        /// <summary>
        /// Deletes the custom loads with the specified location identifier from the datastore
        /// </summary>
        /// <param name="userId">The ID of the user to whom the custom loads belongs</param>
        /// <param name="location">A string identifier of the location for the custom loads to be removed</param>
        public void DeleteCustomLoadsForLocation(Guid userId, string location)
        {
            _customData.DeleteCustomLoadsForLocation(userId, location);
        }

        /// <summary>
        /// Saves all of the custom loads changes to the data store
        /// </summary>
        public void SaveCustomLoadsData()
        {
            _customData.SaveCustomLoads();
        }

        #endregion
    }
}
