using System;
using System.Linq;
using SelectBusiness.Models;
using SelectBusiness.ViewModels;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Abstract
{
    /// <summary>
    /// Contract the UI uses for custom data. Saving is split by kind: SaveCustomFamilyData,
    /// SaveCustomTableData and SaveCustomLoadsData each persist only their own kind.
    /// </summary>
    public interface ICustomDataManager
    {
        #region Family Methods

        /// <summary>
        /// Returns the number of custom families for the user with the specified ID
        /// </summary>
        /// <param name="userId">The Id of the user to check</param>
        /// <returns>The number of custom families the user has</returns>
        int CustomFamilyCountForUser(Guid userId);

        /// <summary>
        /// Returns true if the custom family name already exists for the specified user
        /// </summary>
        /// <param name="userId">The user to check</param>
        /// <param name="name">The name of the custom family</param>
        /// <returns>True if the custom family name already exists for the specified user</returns>
        bool CustomFamilyNameExistsForUser(Guid userId, string name);

        /// <summary>
        /// Creates a new custom family in the data store for the specified user
        /// </summary>
        /// <param name="userId">The user to create the family for</param>
        /// <param name="customFamily">A view model representing the data for the custom family</param>
        void CreateCustomFamilyForUser(Guid userId, CustomFamilyViewModel customFamily);

        /// <summary>
        /// Updates an existing custom family in the data store
        /// </summary>
        /// <param name="customFamily">View model that details the updates for the existing custom family</param>
        void UpdateCustomFamily(CustomFamilyViewModel customFamily);

        /// <summary>
        /// Deletes the custom family from the datastore
        /// </summary>
        /// <param name="userId">The ID of the user to whom the custom family belongs</param>
        /// <param name="customFamilyId">The ID of the custom family that is to be removed</param>
        void DeleteCustomFamily(Guid userId, Guid customFamilyId);

        /// <summary>
        /// Saves all of the custom family changes to the data store
        /// </summary>
        void SaveCustomFamilyData();

        /// <summary>
        /// Adds the models at the specified indexes to the Custom Family with the specified details
        /// </summary>
        /// <param name="userId">The user to add the models for</param>
        /// <param name="customFamilyId">The ID of the custom family to add the models to</param>
        /// <param name="modelIndexes">An array of indexes of models that are to be added</param>
        void AddModelsToCustomFamily(Guid userId, Guid customFamilyId, int[] modelIndexes);

        /// <summary>
        /// Removes the models at the specified indexes from the Custom Family with the specified details
        /// </summary>
        /// <param name="userId">The user to remove the models for</param>
        /// <param name="customFamilyId">The ID of the custom family to remove the models from</param>
        /// <param name="modelIndexes">An array of indexes of models that are to be removed</param>
        void RemoveModelsFromCustomFamily(Guid userId, Guid customFamilyId, int[] modelIndexes);

        #endregion

        #region Table Methods

        /// <summary>
        /// Returns true if the custom selection table name already exists for the specified user
        /// </summary>
        /// <param name="userId">The user to check</param>
        /// <param name="name">The name of the custom selection table</param>
        /// <param name="isCondensingUnitTable">If true, sets whether to check condensing unit tables</param>
        /// <param name="units">The measurement units</param>
        /// <returns>True if the custom selection table name already exists for the specified user</returns>
        bool CustomTableNameExistsForUser(Guid userId, string name, bool isCondensingUnitTable, MeasurementUnits units);

        /// <summary>
        /// Returns the number of custom tables for the user with the specified ID
        /// </summary>
        /// <param name="userId">The Id of the user to check</param>
        /// <param name="isCondensingUnitTable">If true, sets whether to check condensing unit tables</param>
        /// <param name="units">The measurement units</param>
        /// <returns>The number of custom tables the user has</returns>
        int CustomTableCountForUser(Guid userId, bool isCondensingUnitTable, MeasurementUnits units);

        /// <summary>
        /// Creates a new custom table in the data store for the specified user
        /// </summary>
        /// <param name="userId">The user to create the table for</param>
        /// <param name="customTable">A view model representing the data for the custom table</param>
        void CreateCustomTableForUser(Guid userId, CustomTableViewModel customTable);

        /// <summary>
        /// Updates an existing custom table in the data store
        /// </summary>
        /// <param name="customTable">View model that details the updates for the existing custom table</param>
        void UpdateCustomTable(CustomTableViewModel customTable);

        /// <summary>
        /// Deletes the custom table from the datastore
        /// </summary>
        /// <param name="userId">The ID of the user to whom the custom table belongs</param>
        /// <param name="customTableId">The ID of the custom table that is to be removed</param>
        void DeleteCustomTable(Guid userId, Guid customTableId);

        /// <summary>
        /// Saves all of the custom table changes to the data store
        /// </summary>
        void SaveCustomTableData();

        #endregion

        #region Custom Loads Methods

        /// <summary>
        /// Creates a new set of custom loads in the data store for the specified user
        /// </summary>
        /// <param name="userId">The user to create the loads for</param>
        /// <param name="customLoads">A view model representing the data for the custom loads</param>
        void CreateCustomLoadsForUser(Guid userId, CustomLoadsViewModel customLoads);

        /// <summary>
        /// Updates an existing set of custom loads in the data store
        /// </summary>
        /// <param name="customLoads">View model that details the updates for the existing custom loads</param>
        void UpdateCustomLoads(CustomLoadsViewModel customLoads);

        /// <summary>
        /// Deletes the custom loads with the specified location identifier from the datastore
        /// </summary>
        /// <param name="userId">The ID of the user to whom the custom loads belongs</param>
        /// <param name="location">A string identifier of the location for the custom loads to be removed</param>
        void DeleteCustomLoadsForLocation(Guid userId, string location);

        /// <summary>
        /// Saves all of the custom loads changes to the data store
        /// </summary>
        void SaveCustomLoadsData();

        #endregion
    }
}
