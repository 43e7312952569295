/*
 * Saves, loads and creates a user's projects by combining the current-project repository, the
 * project database store and the project manager. Saving as new copies the details form onto the
 * user's current project model and then hands that model to the store. Creating a project takes a
 * model from the store, applies default conditions and units, and makes the result the current
 * project. ValidateUserProjects creates a project only when the repository has no current one for
 * the user. Both GetAvailableProjects overloads map store rows to view models by property
 * injection; the second also passes a count to the store.
 */
using System;
using System.Collections.Generic;
using Omu.ValueInjecter;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Concrete
{
    public class ProjectDatabaseStoreManager : IProjectDatabaseStoreManager
    {
        private IProjectManager _projectManager;
        private IProjectRepository _projectRepository;
        private IProjectDatabaseStore _projectDatabaseStore;

        public ProjectDatabaseStoreManager(IProjectDatabaseStore projectDatabaseStore, IProjectRepository projectRepository, IProjectManager projectManager)
        {
            _projectManager = projectManager;
            _projectRepository = projectRepository;
            _projectDatabaseStore = projectDatabaseStore;
        }

        public void SaveProjectAsNew(ProjectDetailsViewModel projectDetails, Guid userId)
        {            
            // The details are written onto the user's current project model rather than onto a
            // fresh one, so every setting of the current project not listed below is carried
            // unchanged into the saved copy.
            ProjectModel projectModel = _projectRepository.GetCurrentProject(userId); // Current Project
            projectModel.Title = projectDetails.Title;
            projectModel.AddressLine1 = projectDetails.AddressLine1;
            projectModel.AddressLine2 = projectDetails.AddressLine2;
            projectModel.AddressLine3 = projectDetails.AddressLine3;
            projectModel.ContactName = projectDetails.ContactName;
            projectModel.CompanyName = projectDetails.CompanyName;
            projectModel.Postcode = projectDetails.Postcode;
            projectModel.Country = projectDetails.Country;

            _projectDatabaseStore.SaveProjectAsNew(projectModel, userId);          
        }

        public void SaveCurrentProjectToLastSave(Guid userId)
        {
            _projectDatabaseStore.SaveCurrentProjectToLastSave(userId);
        }

        public void LoadProject(Guid projectId, Guid userId)
        {
            _projectDatabaseStore.LoadProject(projectId, userId);
        }

        public void NewProject(Guid userId)
        {           
            ProjectModel projectModel = _projectDatabaseStore.NewProject(userId);
            // The model is passed by ref, so whatever SetToDefaultConditions leaves in
            // projectModel is what becomes current: low-temperature default conditions in SI
            // units.
            _projectManager.SetToDefaultConditions(ref projectModel, DefaultOperatingConditions.EnLowTemp, MeasurementUnits.SI);
            _projectManager.UpdateCurrentProject(projectModel, userId);
        }

        public void ValidateUserProjects(Guid userId)
        {
            // Get current project
            ProjectModel projectModel = _projectRepository.GetCurrentProject(userId);

            // If current project is not initialized set to default model.
            if (projectModel == null)
            {
                // Only a missing current project is replaced; an existing one is left exactly as
                // it is.
                NewProject(userId);
            }
        }

        public List<AvailableProjectViewModel> GetAvailableProjects(Guid userId)
        {
            List<AvailableProjectViewModel> viewModels = new List<AvailableProjectViewModel>();                       
            List<AvailableProjectModel> availableProjectModels = _projectDatabaseStore.GetAvailableProjects(userId);
            foreach (var availableProjectModel in availableProjectModels)
            {
                AvailableProjectViewModel viewModel = new AvailableProjectViewModel();
                // ValueInjecter's InjectFrom copies the properties whose names and types match
                // from the store row onto the view model. An empty store result yields an empty
                // list.
                viewModel.InjectFrom(availableProjectModel);
                viewModels.Add(viewModel);
            }
            return viewModels;
        }

        public List<AvailableProjectViewModel> GetAvailableProjects(Guid userId, int numberToGet)
        {
            List<AvailableProjectViewModel> viewModels = new List<AvailableProjectViewModel>();            
            // The count goes straight to the store, so how the list is limited or ordered is
            // decided there.
            List<AvailableProjectModel> availableProjectModels = _projectDatabaseStore.GetAvailableProjects(userId, numberToGet);
            foreach (var availableProjectModel in availableProjectModels)
            {
                AvailableProjectViewModel viewModel = new AvailableProjectViewModel();
                viewModel.InjectFrom(availableProjectModel);
                viewModels.Add(viewModel);
            }
            return viewModels;
        }
    }
}
