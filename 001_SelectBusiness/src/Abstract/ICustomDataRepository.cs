using System;
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Abstract
{
    /// <summary>
    /// Storage contract behind CustomDataManager. It is the only place CustomDataManager reads or
    /// writes custom data.
    /// </summary>
    public interface ICustomDataRepository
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
        /// Gets the custom family model for the specified user by ID
        /// </summary>
        /// <param name="userId">The ID of the user</param>
        /// <param name="customFamilyId">The ID of the custom family to return</param>
        /// <returns>The requested custom family model</returns>
        CustomFamilyModel GetCustomFamily(Guid userId, Guid customFamilyId);

        /// <summary>
        /// Returns a list of all custom family models for the specified user
        /// </summary>
        /// <param name="userId">The ID of the user for whom to return the families</param>
        /// <returns>List of custom family models</returns>
        List<CustomFamilyModel> GetCustomFamiliesForUser(Guid userId);

        /// <summary>
        /// Creates a new custom family in the data store for the specified user
        /// </summary>
        /// <param name="customFamily">A model representing the data for the custom family</param>
        void CreateCustomFamily(CustomFamilyModel customFamily);

        /// <summary>
        /// Updates an existing custom family in the data store
        /// </summary>
        /// <param name="customFamily">Model that details the updated data for the existing custom family</param>
        void UpdateCustomFamily(CustomFamilyModel customFamily);

        /// <summary>
        /// Deletes the custom family with the specified ID from the datastore
        /// </summary>
        /// <param name="userId">The ID of the user to whom the custom family belongs</param>
        /// <param name="customFamilyId">The ID of the custom family that is to be removed</param>
        void DeleteCustomFamily(Guid userId, Guid customFamilyId);

        /// <summary>
        /// Saves all of the custom family changes to the data store
        /// </summary>
        void SaveCustomFamilies();

        #endregion

        #region Table Methods

        /// <summary>
        /// Returns the number of custom tables for the user with the specified ID
        /// </summary>
        /// <param name="userId">The Id of the user to check</param>
        /// <param name="units">The measurement units</param>
        /// <param name="isCondensingUnitTable">If true, sets whether to check condensing unit tables</param>
        /// <returns>The number of custom tables the user has</returns>
        int CustomTableCountForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitTable);

        /// <summary>
        /// Returns true if the custom table name already exists for the specified user
        /// </summary>
        /// <param name="userId">The user to check</param>
        /// <param name="name">The name of the custom table</param>
        /// <param name="units">The measurement units</param>
        /// <param name="isCondensingUnitTable">If true, sets whether to check condensing unit tables</param>
        /// <returns>True if the custom table name already exists for the specified user</returns>
        bool CustomTableNameExistsForUser(Guid userId, string name, MeasurementUnits units, bool isCondensingUnitTable);

        /// <summary>
        /// Gets the custom table model for the specified user by ID
        /// </summary>
        /// <param name="userId">The ID of the user</param>
        /// <param name="customTableId">The ID of the custom table to return</param>
        /// <returns>The requested custom table model</returns>
        CustomTableModel GetCustomTable(Guid userId, Guid customTableId);

        /// <summary>
        /// Returns a list of all custom table models for the specified user
        /// </summary>
        /// <param name="userId">The ID of the user for whom to return the tables</param>
        /// <returns>List of custom table models</returns>
        List<CustomTableModel> GetCustomTablesForUser(Guid userId);

        /// <summary>
        /// Returns a list of custom table models of the specified type for the specified user
        /// </summary>
        /// <param name="userId">The ID of the user for whom to return the tables</param>
        /// <param name="units">The measurement units of the tables to return</param>
        /// <param name="isCondensingUnitTable">When true, returns tables for condensing units</param>
        /// <returns>List of custom table models</returns>
        List<CustomTableModel> GetCustomTablesForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitTable);

        /// <summary>
        /// Creates a new custom table in the data store for the specified user
        /// </summary>
        /// <param name="customTable">A model representing the data for the custom table</param>
        void CreateCustomTable(CustomTableModel customTable);

        /// <summary>
        /// Updates an existing custom table in the data store
        /// </summary>
        /// <param name="customTable">Model that details the updated data for the existing custom table</param>
        void UpdateCustomTable(CustomTableModel customTable);

        /// <summary>
        /// Deletes the custom table with the specified ID from the datastore
        /// </summary>
        /// <param name="userId">The ID of the user to whom the custom table belongs</param>
        /// <param name="customTableId">The ID of the custom table that is to be removed</param>
        void DeleteCustomTable(Guid userId, Guid customTableId);

        /// <summary>
        /// Saves all of the custom table changes to the data store
        /// </summary>
        void SaveCustomTables();

        #endregion

        #region Custom Loads Methods

        /// <summary>
        /// Gets the custom loads model for the specified user and location
        /// </summary>
        /// <param name="userId">The ID of the user</param>
        /// <param name="location">The identifier of the location to return</param>
        /// <returns>The requested custom loads model</returns>
        CustomLoadsModel GetCustomLoadsForLocation(Guid userId, string location);

        /// <summary>
        /// Creates a new set of custom loads in the data store for the specified user
        /// </summary>
        /// <param name="customLoads">A model representing the data for the custom loads</param>
        void CreateCustomLoads(CustomLoadsModel customLoads);

        /// <summary>
        /// Updates an existing set of custom loads in the data store
        /// </summary>
        /// <param name="customLoads">Model that details the updated data for the existing custom loads</param>
        void UpdateCustomLoads(CustomLoadsModel customLoads);

        /// <summary>
        /// Deletes the custom loads with the specified location identifier from the datastore
        /// </summary>
        /// <param name="userId">The ID of the user to whom the custom loads belongs</param>
        /// <param name="location">A string identifier of the location for the custom loads to be removed</param>
        void DeleteCustomLoadsForLocation(Guid userId, string location);

        /// <summary>
        /// Saves all of the custom loads changes to the data store
        /// </summary>
        void SaveCustomLoads();

        #endregion
    }
}
