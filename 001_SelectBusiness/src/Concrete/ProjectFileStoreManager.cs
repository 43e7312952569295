using System;

using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Concrete
{
    /// <summary>
    /// Moves the user's current project between the file store and the repository that holds the
    /// project on display.
    /// </summary>
    public class ProjectFileStoreManager : IProjectFileStoreManager
    {
        private IProjectManager _projectManager;
        private IProjectRepository _projectRepository;
        private IProjectFileStore _projectFileStore;

        public ProjectFileStoreManager(IProjectFileStore projectFileStore, IProjectRepository projectRepository, IProjectManager projectManager)
        {
            _projectManager = projectManager;
            _projectRepository = projectRepository;
            _projectFileStore = projectFileStore;
        }

        public void SaveProject(Guid userId, string fileName)
        {
            // Get the current project from the user
            ProjectModel project = _projectRepository.GetCurrentProject(userId);
            _projectFileStore.SaveProject(project, userId, fileName);
        }

        /// <summary>
        /// Validation runs before the project is stored, so a loaded file never becomes the current
        /// project without it. The project is passed by ref, so validation may replace it.
        /// </summary>
        public void LoadProject(Guid userId, string fileName)
        {
            // Get the current project from the file
            ProjectModel project = _projectFileStore.LoadProject(fileName);
            // Ensure it is valid for current data (no Obsolete components)
            _projectManager.ValidateProject(ref project, userId);
            // Store project ready to display
            _projectRepository.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Replaces the user's current project with a new one from the file store. The previous
        /// current project is not saved.
        /// </summary>
        public void NewProject(Guid userId)
        {
            // Create the project
            ProjectModel project = _projectFileStore.NewProject(userId);
            // Store project ready to display
            _projectRepository.UpdateCurrentProject(project, userId);
        }
    }
}
