using System;
using System.Collections.Generic;
using Omu.ValueInjecter;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectConfiguration;

namespace DataManager.Concrete
{
    /// <summary>
    /// Project data service for Select Business web.
    /// </summary>
    public class ProjectDatabaseStore : IProjectDatabaseStore
    {
        #region IProjectDatabaseStore implementation

        /// <summary>
        /// SaveCurrentProjectToLastSave implementation.
        /// </summary>
        /// <param name="userId">Current user id.</param>
        public void SaveCurrentProjectToLastSave(Guid userId)
        {
            // Every method in this class does nothing when no user is found for userId. The save
            // and the commit only run for a known user.
            using (var dataManager = new StateDataManager(Config.ConnectionString(), userId, Data))
            {
                if (dataManager.User != null)
                {
                    dataManager.SaveProject();
                    dataManager.CommitChanges();
                }
            }
        }

        /// <summary>
        /// SaveProjectAsNew implementation.
        /// </summary>
        /// <param name="project">Project model to be saved.</param>
        /// <param name="userId">Current user id.</param>
        public void SaveProjectAsNew(ProjectModel project, Guid userId)
        {
            using (var dataManager = new StateDataManager(Config.ConnectionString(), userId, Data))
            {
                if (dataManager.User != null)
                {
                    // InjectFrom copies properties with matching names and types from the model
                    // onto the user's current project. LastUpdate is set afterwards, so the local
                    // time of this save overrides any value the model carried.
                    dataManager.User.Project.InjectFrom(project);
                    dataManager.User.Project.LastUpdate = DateTime.Now;
                    dataManager.SaveProjectAsNew();
                    dataManager.CommitChanges();
                }
            }
        }

        /// <summary>
        /// GetAvailableProjects implementation - gets most recent projects.
        /// </summary>
        /// <param name="userId">Current user id.</param>
        /// <returns>List of available projects.</returns>
        public List<AvailableProjectModel> GetAvailableProjects(Guid userId)
        {
            List<AvailableProjectModel> availableProjects;
            using (var dataManager = new StateDataManager(Config.ConnectionString(), userId, Data))
            {
                if (dataManager.User != null)
                {
                    availableProjects = dataManager.GetAvaliableProjects();
                }
                else
                {
                    // An unknown user gets an empty list, never null.
                    availableProjects = new List<AvailableProjectModel>();
                }
            }
            return availableProjects;
        }

        /// <summary>
        /// GetAvailableProjects implementation.
        /// </summary>
        /// <param name="userId">Current user id.</param>
        /// <param name="numberToGet">Number of projects to get.</param>
        /// <returns>List of available projects.</returns>
        public List<AvailableProjectModel> GetAvailableProjects(Guid userId, int numberToGet)
        {
            List<AvailableProjectModel> availableProjects;
            using (var dataManager = new StateDataManager(Config.ConnectionString(), userId, Data))
            {
                if (dataManager.User != null)
                {
                    // numberToGet is passed through unchanged.
                    availableProjects = dataManager.GetAvaliableProjects(numberToGet);
                }
                else
                {
                    availableProjects = new List<AvailableProjectModel>();
                }
            }
            return availableProjects;
        }

        /// <summary>
        /// LoadProject implementation.
        /// </summary>
        /// <param name="projectId">Id of project to load.</param>
        /// <param name="userId">Current user id.</param>
        public void LoadProject(Guid projectId, Guid userId)
        {
            using (var dataManager = new StateDataManager(Config.ConnectionString(), userId, Data))
            {
                if (dataManager.User != null)
                {
                    // The load is committed in the same manager, so the change is saved before
                    // disposal.
                    dataManager.LoadProject(projectId);
                    dataManager.CommitChanges();
                }
            }
        }

        /// <summary>
        /// NewProject implementation.
        /// </summary>
        /// <param name="userId">Current user id.</param>
        /// <returns>New project model.</returns>
        public ProjectModel NewProject(Guid userId)
        {
            Project project = null;

            using (var dataManager = new StateDataManager(Config.ConnectionString(), userId, Data))
            {
                if (dataManager.User != null)
                {
                    project = dataManager.NewProject();
                    dataManager.CommitChanges();
                }
            }
            // The result is null when the user was not found. The model is built after the manager
            // is disposed, from the project it returned.
            if (project != null)
            {
                var projectModel = new ProjectModel(Data);
                projectModel.InjectFrom(project);
                return projectModel;
            }
            return null;
        }
        #endregion

        #region Variables

        /// <summary>
        /// Store data.
        /// </summary>
        protected ISelectData _data;

        /// <summary>
        /// Gets store data.
        /// </summary>
        public ISelectData Data
        {
            get { return _data; }
        }

        #endregion Variables

        #region Constructors

        /// <summary>
        /// Project database store constructor.
        /// </summary>
        /// <param name="data">Data store.</param>
        public ProjectDatabaseStore(ISelectData data)
        {
            _data = data;
        }

        #endregion Constructors
    }
}
