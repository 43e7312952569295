using System;
using System.Collections.Generic;
using SelectBusiness.Models;

namespace SelectBusiness.Abstract
{
    /// <summary>
    /// Project storage per user. SaveProjectAsNew gives the passed project a new ID, so the
    /// caller's instance is changed.
    /// </summary>
    public interface IProjectDatabaseStore
    {
        /// <summary>
        /// Saves a project to the data store and assigns a new ID to the project provided
        /// </summary>
        /// <param name="project">The project to be saved</param>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        void SaveProjectAsNew(ProjectModel project, Guid userId);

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
        /// Returns a new project instance
        /// </summary>
        /// <param name="userId">The ID of the user for whom to create a new project instance</param>
        /// <returns>A new project for the specified user</returns>
        ProjectModel NewProject(Guid userId);

        /// <summary>
        /// Returns a list of available projects for the specified user
        /// </summary>
        /// <param name="userId">The ID of the user for whom to return projects</param>
        /// <returns>A list of all available projects for the user</returns>
        List<AvailableProjectModel> GetAvailableProjects(Guid userId);

        /// <summary>
        /// Returns a list of available projects for the specified user narrowed down to up to the
        /// specified number of projects
        /// </summary>
        /// <param name="userId">The ID of the user for whom to return projects</param>
        /// <param name="numberToGet">The maximum number of projects to return</param>
        /// <returns>A list of ateast one but no more than the number specified, of available projects</returns>
        List<AvailableProjectModel> GetAvailableProjects(Guid userId, int numberToGet);
    }
}
