/*
 * Saves a project model to a file in binary-serialized form and reads it back, copying same-named
 * properties between ProjectModel and a ProjectFile in each direction. Loading passes every type
 * named in the stream through a binder that accepts only ProjectFile and simple value types. A
 * load whose deserialization fails returns null instead of throwing. New and loaded models are
 * both built around the SelectData held in _data.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Omu.ValueInjecter;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using FileReader.Concrete;

namespace DataManager.Concrete
{
    /// <summary>
    /// Project file store.
    /// </summary>
    public class ProjectFileStore : IProjectFileStore
    {

        #region Properties

        /// <summary>
        /// Gets store data.
        /// </summary>
        public SelectData Data
        {
            get { return _data; }
        }

        #endregion Properties

        #region IProjectFileStore Implementation

        /// <summary>
        /// SaveProject implementation.
        /// </summary>
        /// <param name="projectModel">Project model.</param>
        /// <param name="userId">User id.</param>
        /// <param name="fileName">File name.</param>
        public void SaveProject(ProjectModel projectModel, Guid userId, string fileName)
        {
            var projectFile = new ProjectFile();
            // ValueInjecter copies each property whose name and type match, so only what
            // ProjectFile declares reaches the file.
            projectFile.InjectFrom(projectModel);
            try
            {
                // FileMode.Create overwrites an existing file, and FileShare.None blocks other
                // access while writing.
                using (var stream = File.Open(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    var binFormatter = new BinaryFormatter();
                    binFormatter.Serialize(stream, projectFile);
                    stream.Close();
                }
            }
            catch (Exception)
            {
                // Exceptions from opening or serializing reach the caller unchanged.
                throw;
            }
        }

        /// <summary>
        /// LoadProject implementation.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <returns>Project model.</returns>
        public ProjectModel LoadProject(string fileName)
        {
            ProjectFile projectFile = null;
            // This open sits outside the try, so a missing or locked file throws to the caller.
            using (var stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                try
                {
                    var binFormatter = new BinaryFormatter { Binder = new ProjectFileBinder() };

                    // A refused type, a corrupt stream or a cast failure lands in the empty catch
                    // below, leaving projectFile null.
                    projectFile = ((ProjectFile)(binFormatter.Deserialize(stream)));
                }
                catch (Exception)
                {
                }
                stream.Close();
            }
            ProjectModel projectModel = null;
            // Null from a failed load is passed on as a null model.
            if (projectFile != null)
            {
                // The model is created with the shared data first and then filled from the file's
                // properties.
                projectModel = new ProjectModel(_data);
                projectModel.InjectFrom(projectFile);
            }
            return projectModel;
        }

        /// <summary>
        /// NewProject implementation.
        /// </summary>
        /// <param name="userId">User id.</param>
        /// <returns>New project model.</returns>
        public ProjectModel NewProject(Guid userId)
        {
            // Each new project gets a fresh Id and starts with auto-save on.
            var project = new ProjectModel(_data) { Id = Guid.NewGuid(), UserId = userId, IsAutoSave = true };
            project.InsertDefaults();
            return project;
        }
        #endregion IProjectFileStore Implementation

        protected readonly SelectData _data = SelectData.Instance;

        /// <summary>
        /// A project file holds only a ProjectFile of plain values, so any other type named in the
        /// file is refused, and the file does not load.
        /// </summary>
        private sealed class ProjectFileBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(ProjectFile).FullName)
                {
                    return typeof(ProjectFile);
                }
                // Type.GetType returns null for an unresolvable name, which falls through to the
                // exception.
                Type type = Type.GetType(typeName + ", " + assemblyName);
                // Nullable.GetUnderlyingType gives null for non-nullable types, so a nullable int
                // is checked as int and a plain int as itself.
                Type valueType = type == null ? null : Nullable.GetUnderlyingType(type) ?? type;
                if (valueType != null && (valueType.IsPrimitive || valueType == typeof(string) || valueType == typeof(Guid) || valueType == typeof(DateTime) || valueType == typeof(decimal)))
                {
                    return type;
                }
                throw new SerializationException("Unexpected type in project file: " + typeName);
            }
        }
    }
}
