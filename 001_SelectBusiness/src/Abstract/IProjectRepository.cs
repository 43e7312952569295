using System;
using SelectBusiness.Models;

namespace SelectBusiness.Abstract
{
    /// <summary>
    /// Holds one current project per user. UpdateCurrentProject replaces it, and GetCurrentProject
    /// is documented to return an empty project rather than null when there is none.
    /// </summary>
    public interface IProjectRepository
    {
        /// <summary>
        /// Returns the current project for the specified user
        /// </summary>
        /// <param name="userId">The ID of the user for the project</param>
        /// <returns>The current project for the specified user if it exists, empty otherwise</returns>
        ProjectModel GetCurrentProject(Guid userId);

        /// <summary>
        /// Updates the current project with the details represented by the specified project
        /// </summary>
        /// <param name="project">The details of the project that need to be updated</param>
        /// <param name="userId">The ID of the user to whom the project belongs</param>
        void UpdateCurrentProject(ProjectModel project, Guid userId);
    }
}
