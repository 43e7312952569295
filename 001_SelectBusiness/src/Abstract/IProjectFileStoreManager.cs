using System;
using SelectBusiness.ViewModels;
using SelectBusiness.Models;

namespace SelectBusiness.Abstract
{
    /// <summary>
    /// Takes only the user and a file name. The project that is saved or replaced is the user's
    /// current project.
    /// </summary>
    public interface IProjectFileStoreManager
    {
        /// <summary>
        /// Saves a project to the data store
        /// </summary>
        /// <param name="userId">ID of the user</param>
        /// <param name="fileName">The name of the file for the project</param>
        void SaveProject(Guid userId, string fileName);

        /// <summary>
        /// Loads the project with the specified details as the current project
        /// </summary>
        /// <param name="userId">ID of the user</param>
        /// <param name="fileName">The name of the file of the project to load</param>
        void LoadProject(Guid userId, string fileName);

        /// <summary>
        /// Creates a new project
        /// </summary>
        /// <param name="userId">ID of the user</param>
        void NewProject(Guid userId);
    }
}
