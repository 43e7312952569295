using System;
using System.Collections.Generic;
using SelectBusiness.ViewModels;
using SelectBusiness.Models;

namespace SelectBusiness.Abstract
{
    /// <summary>
    /// View-model layer over IProjectDatabaseStore. NewProject returns nothing, so the new project
    /// becomes the user's current project instead of being handed back.
    /// </summary>
    public interface IProjectDatabaseStoreManager
    {
        /// <summary>
        /// Saves a project to the data store
        /// </summary>
        /// <param name="projectDetails">The details of the project to be saved</param>
        /// <param name="userId">ID of the user</param>
        void SaveProjectAsNew(ProjectDetailsViewModel projectDetails, Guid userId);

        /// <summary>
        /// Saves the current project to the last save
        /// </summary>
        /// <param name="userId">The ID of the user for the current project</param>
        void SaveCurrentProjectToLastSave(Guid userId);
        
        /// <summary>
        /// Loads the project with the specified details as the current project
        /// </summary>
        /// <param name="projectId">The ID of the project to load</param>
        /// <param name="userId">The ID of the user for the project</param>
        void LoadProject(Guid projectId, Guid userId);

        /// <summary>
        /// Creates a new project
        /// </summary>
        /// <param name="userId">ID of the user</param>
        void NewProject(Guid userId);

        /// <summary>
        /// Ensures the user projects are valid if not valid we make them so
        /// </summary>
        /// <param name="userId">ID of the user</param>
        void ValidateUserProjects(Guid userId);

        /// <summary>
        /// Returns an list of projects for the selected user
        /// </summary>
        /// <param name="userId">ID of the user</param>
        /// <param name="numberToGet">The maximum number of projects to return</param>
        /// <returns>A list of ateast one but no more than the number specified, of available projects</returns>
        List<AvailableProjectViewModel> GetAvailableProjects(Guid userId, int numberToGet);

        /// <summary>
        /// Returns an list of projects for the selected user
        /// </summary>
        /// <param name="userId">ID of the user</param>
        /// <returns>A list of all available projects for the user</returns>
        List<AvailableProjectViewModel> GetAvailableProjects(Guid userId);
    }
}
