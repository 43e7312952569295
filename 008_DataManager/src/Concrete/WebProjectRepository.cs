/*
 * Loads and saves the per-user current project through a StateDataManager that is opened for each
 * call on the configured connection and the shared ISelectData. Reads copy the stored project onto
 * a new ProjectModel by matching property names, and writes copy a ProjectModel back onto the
 * stored project and commit.
 */
using System;
using System.Linq;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using DataManager;
using Omu.ValueInjecter;
using SelectConfiguration;

namespace DataManager.Concrete
{
    public class WebProjectRepository : IProjectRepository
    {
        protected ISelectData _data;

        public ISelectData Data
        {
            get
            {
                return _data;
            }
        }

        /// <summary>
        /// The repository keeps only the ISelectData it was built with and hands it to each manager
        /// it opens.
        /// </summary>
        public WebProjectRepository(ISelectData data)
            : base()
        {
            _data = data;
        }

        /// <summary>
        /// There are three outcomes: an unknown user gives an empty ProjectModel that is not marked
        /// Online, a known user without a project gives null, and a stored project gives a filled
        /// model marked Online.
        /// </summary>
        public ProjectModel GetCurrentProject(Guid userId)
        {
            ProjectModel project = new ProjectModel(Data);
            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), userId, Data))
            {
                if (manager.User != null)
                {
                    if (manager.User.Project != null)
                    {
                        project.InjectFrom(manager.User.Project);

                        // When no speed in Hz is stored, derive it from the rpm speed
                        if (!project.SpeedHz.HasValue)
                        {
                            // rpm = hz * 30 therefore hz = rpm / 30
                            project.SpeedHz = project.RpmSpeed / 30;
                        }
                        project.Online = true;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            return project;
        }

        public void UpdateCurrentProject(ProjectModel project, Guid userId)
        {
            using (StateDataManager manager = new StateDataManager(Config.ConnectionString(), userId, Data))
            {
                if (manager.User != null)
                {
                    manager.User.Project.InjectFrom(project);
                    // This is set after InjectFrom so that the save time replaces any LastUpdate
                    // copied from the incoming model.
                    manager.User.Project.LastUpdate = DateTime.Now;
                    manager.CommitChanges();
                }
            }
        }
    }
}
