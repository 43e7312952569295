/*
 * Lazily creates one in-memory project for the first user id it is asked for, then returns that
 * same project for any later id. An update stamps the local time and replaces the held project; no
 * file is touched here.
 */
using System;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using FileReader.Concrete;

namespace DataManager.Concrete
{
    /// <summary>
    /// Holds the desktop's current project in memory; project files are written by ProjectFileStore.
    /// </summary>
    public class DesktopProjectRepository : IProjectRepository
    {
        private ProjectModel _currentProject;

        public ProjectModel GetCurrentProject(Guid userId)
        {
            if (_currentProject == null)
            {
                _currentProject = new ProjectModel(SelectData.Instance) { UserId = userId };
            }
            return _currentProject;
        }

        public void UpdateCurrentProject(ProjectModel project, Guid userId)
        {
            // DateTime.Now is local clock time, not UTC.
            project.LastUpdate = DateTime.Now;
            _currentProject = project;
        }
    }
}
