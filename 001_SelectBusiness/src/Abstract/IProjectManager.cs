using System;
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.Models;
using SelectBusiness.ViewModels;
using SelectBusiness.SelectObjects;
using SelectBusiness.Mobile;

namespace SelectBusiness.Abstract
{
    /// <summary>
    /// Every member that takes a userId acts on that user's single current project, and the setters
    /// return nothing.
    /// </summary>
    public interface IProjectManager
    {
        /// <summary>
        /// Updates the current project for the specified user
        /// </summary>
        /// <param name="project">The project to update – this will be updated immediately so it will be the current project</param>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        void UpdateCurrentProject(ProjectModel project, Guid userId);

        /// <summary>
        /// Updates the current project for the specified user with the specified data
        /// </summary>
        /// <param name="settings">View model of project settings for the selection – this will be updated immediately so it will be the current project</param>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        /// <param name="units">The measurement units</param>
        void UpdateCurrentProject(IWebProjectSettings settings, Guid userId, MeasurementUnits units);

        /// <summary>
        /// Updates the current project for the specified user with the specified data
        /// </summary>
        /// <param name="settings">View model of project settings for the selection – this will be updated immediately so it will be the current project</param>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        /// <param name="units">The measurement units</param>
        void UpdateCurrentProject(IDesktopProjectSettings settings, Guid userId, MeasurementUnits units);

        /// <summary>
        /// Sets the base model for the current project for the specified user
        /// </summary>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        /// <param name="baseModelIndex">The index of the base model in the project</param>
        void SetBaseModelForCurrentProject(Guid userId, int? baseModelIndex);

        /// <summary>
        /// Gets and returns the base model for the current project for the specified user.
        /// Returns null if no base model has been selected by the user
        /// </summary>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        /// <returns>The base model for the current project or null if none exist</returns>
        int? BaseModelIndexForCurrentProject(Guid userId);

        /// <summary>
        /// Returns a string of the current display tab id for the current project
        /// </summary>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        /// <returns>The current tab id for the current project</returns>
        string CurrentTabIdForCurrentProject(Guid userId);

        /// <summary>
        /// Sets the current display tab id for the current project
        /// </summary>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        /// <param name="tabId">The current tab id for the current project</param>
        void SetDisplayTabForCurrentProject(Guid userId, string tabId);

        /// <summary>
        /// Sets whether the current project uses manual selection or not
        /// </summary>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        /// <param name="manualSelection">True if the current project is a manual selection, false otherwise</param>
        void SetManualSelectionForCurrentProject(Guid userId, bool manualSelection);

        /// <summary>
        /// Checks the current project get type and returns a value that determines whether the selection is
        /// a Condensing Unit View or not
        /// If this is true, this implies the type of project we are conducting
        /// </summary>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        /// <param name="excludeHlrCompressors">True to exclude HLR compressors from the condensing unit view</param>
        /// <returns>True if the current project select is of type condensing unit view. False otherwise</returns>
        bool IsCurrentProjectCondensingUnitView(Guid userId, bool excludeHlrCompressors); 

        /// <summary>
        /// Checks whether the current project is using midpoint for glide
        /// </summary>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        /// <returns>True if this project is using midpoint for glide, false otherwise</returns>
        bool UseMidPointForGlide(Guid userId); 

        /// <summary>
        /// Sets the selection project type for the current project to the condensing unit view
        /// </summary>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        /// <param name="isCondensingUnitView">True if this project is condensing unit view, false otherwise</param>
        void SetCurrentProjectCondensingUnitView(Guid userId, bool isCondensingUnitView);

        /// <summary>
        /// Returns the name of the compressor that will be selected for the condensing unit view of the current project
        /// based on the saved settings
        /// </summary>
        /// <returns>The name of the compressor to be selected</returns>
        string GetAutoSelectCompressorNameForCurrentProject(Guid userId);

        /// <summary>
        /// Based on the compressor name descriptor or more precise search criteria this will select the compressor that
        /// is the closest you will get to that value
        /// </summary>
        void AutoSelectCompressorIndexForCurrentProject(Guid userId);

        /// <summary>
        /// Sets compressor families for current project
        /// </summary>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        /// <param name="familyIndexes">List of compressor families to be saved to the project</param>
        void SetCompressorFamilies(Guid userId, List<int> familyIndexes);

        /// <summary>
        /// Sets condensing unit families for current project
        /// </summary>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        /// <param name="familyIndexes">List of condensing unit families to be saved to the project</param>
        void SetCondensingUnitFamilies(Guid userId, List<int> familyIndexes);

        /// <summary>
        /// Sets the specified conditions against the project of the specified user
        /// </summary>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        /// <param name="conditions">A view model containing the conditions that are to be saved</param>
        /// <param name="units">The measurement units</param>
        void SetConditionsSettings(Guid userId, ConditionsSettingsViewModel conditions, MeasurementUnits units);

        /// <summary>
        /// Sets the specified power frequency in the project
        /// </summary>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        /// <param name="frequency">The power frequency to be set for the project</param>
        void SetSelectedPowerFrequency(Guid userId, PowerFrequency frequency);

        /// <summary>
        /// Sets the specified power supply in the project
        /// </summary>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        /// <param name="powerSupplyId">The ID of the power supply in the database that should be set</param>
        void SetSelectedPowerSupply(Guid userId, int? powerSupplyId);

        /// <summary>
        /// Sets the selected base model by the user of the current project
        /// </summary>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        /// <param name="baseModelIndex">The base model index to be selected</param>
        void SetSelectedBaseModel(Guid userId, int? baseModelIndex);

        /// <summary>
        /// Saves the specified project details
        /// </summary>
        /// <param name="projectDetails">View model of project details to be saved</param>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        void SaveProjectDetails(ProjectDetailsViewModel projectDetails, Guid userId);

        /// <summary>
        /// Returns the project details represented by a view model represented by the current project details
        /// </summary>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        /// <returns>View model containing the current project details</returns>
        ProjectDetailsViewModel GetProjectDetails(Guid userId);

        /// <summary>
        /// Sets the specified currency against the current project
        /// </summary>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        /// <param name="currency">The currency to set for the project</param>
        void SetSelectedCurrency(Guid userId, string currency);
        
        /// <summary>
        /// Sets the current project to the default conditions specified
        /// </summary>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        /// <param name="defaultSet">The default set of conditions to be set</param>
        void SetToDefaultConditions(Guid userId, DefaultOperatingConditions defaultSet);

        /// <summary>
        /// Updates the required cooling capacity for the current project of the specified user
        /// </summary>
        /// <param name="userId">The ID of the user for whose current project the change should be made</param>
        /// <param name="requirement">The cooling requirement</param>
        /// <param name="units">The measurement units</param>
        void SetRequirement(Guid userId, double requirement, MeasurementUnits units);

        /// <summary>
        /// Sets the columns to show in the compressor selection list for the current project of the specified user
        /// </summary>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        /// <param name="columns">The list of columns to set for the current project</param>
        void SetSelectionListColumns(Guid userId, string columns);

        /// <summary>
        /// Updates the current project with the specified external query settings for the specified user
        /// provides the new operating conditions (SGR/SH/SC/LIQT) if need be (Region specific calcs e.g. Asercom)
        /// </summary>
        /// <param name="userId">The ID of the user for whose current project the change should be made</param>
        /// <param name="settings">External query settings to be set against the project</param>
        /// <returns>New calculated operating conditions if required</returns>
        ExternalQueryResult SetExternalQuerySettings(Guid userId, ExternalQuerySettings settings);

        /// <summary>
        /// Returns true if the current project settings are matching the low temp preset
        /// </summary>
        /// <param name="project">The current project</param>
        /// <param name="units">The current project measurement units</param>
        /// <returns>True if the project matches the low temp preset</returns>
        bool IsLowTempDefaults(ProjectModel project, MeasurementUnits units);

        /// <summary>
        /// Returns true if the current project settings are matching the medium temp preset
        /// </summary>
        /// <param name="project">The current project</param>
        /// <param name="units">The current project measurement units</param>
        /// <returns>True if the project matches the medium temp preset</returns>
        bool IsMedTempDefaults(ProjectModel project, MeasurementUnits units);

        /// <summary>
        /// Returns true if the current project settings are matching the high temp preset
        /// </summary>
        /// <param name="project">The current project</param>
        /// <param name="units">The current project measurement units</param>
        /// <returns>True if the project matches the high temp preset</returns>
        bool IsHighTempDefaults(ProjectModel project, MeasurementUnits units);

        /// <summary>
        /// Updates the supplied op conds object with the supplied preset
        /// </summary>
        /// <param name="opConditions">The OpConditions to update</param>
        /// <param name="preset">The preset to update with</param>
        /// <param name="units">Measurment units</param>
        void SetOpCondsToPreset(ref OpConditions opConditions, OpCondsPreset preset, MeasurementUnits units);

        /// <summary>
        /// Upadtes the current project with the supplied default conditions preset
        /// </summary>
        /// <param name="preset">The default conditions preset to apply</param>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        /// <param name="units">Measurment units</param>
        void SetOpCondsToPreset(DefaultOperatingConditions preset, Guid userId, MeasurementUnits units);

        /// <summary>
        /// Sets the specified conditions for the specified current project
        /// </summary>
        /// <param name="project">The current project to update</param>
        /// <param name="defaultSet">The default conditions to update the project with</param>
        /// <param name="units">Measurment units</param>
        void SetToDefaultConditions(ref ProjectModel project, DefaultOperatingConditions defaultSet, MeasurementUnits units);

        /// <summary>
        /// Returns true if the background conditions of the specified project are valid for Asercom calculations
        /// </summary>
        /// <param name="project">The project to check</param>
        /// <returns>True if the project is valid for Asercom calculations</returns>
        bool ValidForAsercomPreset(ProjectModel project);

        /// <summary>
        /// Generates and sets the current project ID to a new value
        /// </summary>
        void GenerateNewProjectIdForCurrentProject(Guid userId);

        /// <summary>
        /// Sets the evap and cond temparatures for the current project of the specified user
        /// </summary>
        /// <param name="userId">The ID the current project's user</param>
        /// <param name="evapTemp">The evap temperature for the project</param>
        /// <param name="condTemp">The condensinf temperature for the project</param>
        /// <param name="units">The measurement units</param>
        void SetEvapTempAndCondTemp(Guid userId, double evapTemp, double condTemp, MeasurementUnits units);

        /// <summary>
        /// Sets the evap temperature and ambient for the current project of the specified user
        /// </summary>
        /// <param name="userId">The ID of the current project's user</param>
        /// <param name="evapTemp">The evap temperature for the project</param>
        /// <param name="ambient">The ambient for the project</param>
        /// <param name="units">The measurement units</param>
        void SetEvapTempAndAmbient(Guid userId, double evapTemp, double ambient, MeasurementUnits units);

        /// <summary>
        /// Sets the evap temperature, cool gas temperature and cond pressure for the current project of the specified user
        /// </summary>
        /// <param name="userId">The ID of the current project's user</param>
        /// <param name="evapTemp">The evap temperature for the project</param>
        /// <param name="coolGasTemp">The cool gas temperature for the project</param>
        /// <param name="condPressure">The condensing pressure for the project</param>
        /// <param name="units">The measurement units</param>
        void SetEvapTempCoolGasTempAndCondPressure(Guid userId, double evapTemp, double coolGasTemp, double condPressure, MeasurementUnits units);

        /// <summary>
        /// Sets the width of the specified table column index for the current project of the specified user
        /// </summary>
        /// <param name="userId">The ID of the current project's user</param>
        /// <param name="index">The index of the column to update</param>
        /// <param name="value">The width of the column</param>
        void SetTableColumnWidth(Guid userId, int index, int value);

        /// <summary>
        /// Increases or decreases the specified table column width
        /// </summary>
        /// <param name="userId">The ID of the current project's user</param>
        /// <param name="index">The index of the column to change</param>
        /// <param name="changeAmount">The change amount</param>
        void ChangeTableColumnWidth(Guid userId, int index, int changeAmount);

        /// <summary>
        /// Sets the specified list of custom families as the selected families for the current project of the specified user
        /// </summary>
        /// <param name="currentUserId">The ID of the current project's user</param>
        /// <param name="selectedCustomFamilies">A list of IDs for the custom families to be set</param>
        void SetCustomFamilies(Guid currentUserId, List<Guid> selectedCustomFamilies);

        /// <summary>
        /// Takes the supplied project and ensures it is valid
        /// Cleans/validates project collections (e.g. units)
        /// If it is not valid it will change it to be the default setting
        /// </summary>
        /// <param name="project">The project to validate</param>
        /// <param name="userId">The ID of the user</param>
        void ValidateProject(ref ProjectModel project, Guid userId);
    }
}
