using System;
using SelectBusiness.Models;

namespace SelectBusiness.Abstract
{
    /// <summary>
    /// Works with file paths. SaveProject creates or overwrites fileName without any overwrite
    /// flag, and LoadProject returns the project rather than making it current.
    /// </summary>
    public interface IProjectFileStore
    {
        /// <summary>
        /// Saves a project to the data store
        /// </summary>
        /// <param name="project">The project to be saved</param>
        /// <param name="userId">The ID of the current user</param>
        /// <param name="fileName">The filename to create/overwrite</param>
        void SaveProject(ProjectModel project, Guid userId, string fileName);

        /// <summary>
        /// Loads a project with the specified details as the current project
        /// </summary>
        /// <param name="fileName">The full path of the project filename to load</param>
        /// <returns>The loaded project</returns>
        ProjectModel LoadProject(string fileName);

        /// <summary>
        /// Returns a new project instance
        /// </summary>
        /// <param name="userId">The ID of the user for whom to create a new project instance</param>
        /// <returns>A new project for the specified user</returns>
        ProjectModel NewProject(Guid userId);
    }
}
