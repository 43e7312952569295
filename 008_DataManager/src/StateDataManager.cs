/*
 * Keeps one user's session state on top of a LINQ to SQL data context. It also reads and writes
 * that user's saved projects, custom loads, custom families and custom tables. The user is loaded
 * into _currentUser by SetCurrentUser or NewUserAccount, and every project method needs that user
 * to be set first. The user's Project acts as the working copy: saving copies its mapped columns
 * into LastSave, and loading copies a stored project's columns into it. Inserts, deletes and field
 * edits are only queued on the context. They reach the database when CommitChanges runs, which
 * NewProject does itself.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Omu.ValueInjecter;
using SelectBusiness;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using SelectConfiguration;
using DataManager.Concrete;

namespace DataManager
{
	public class StateDataManager : IDisposable
	{
		/// <summary>
		/// Data source handed to each ProjectModel this class builds and to the repository.
		/// </summary>
		private ISelectData _data;
		private WebProjectRepository _projectRepository;

		/// <summary>
		/// LINQ to SQL context that tracks every entity this class reads, inserts or deletes, until
		/// CommitChanges submits them.
		/// </summary>
		private readonly Selectprojectdata _projectData;
		/// <summary>
		/// Null until SetCurrentUser finds a user or NewUserAccount creates one; EnsureCurrentUser
		/// throws while it is null.
		/// </summary>
		private SelectUser _currentUser;

		public StateDataManager( String connectionString, Guid userId, ISelectData data )
		{
			_data = data;
			_projectData = new Selectprojectdata( connectionString );
			_projectRepository = new WebProjectRepository( data );
			SetCurrentUser( userId );
		}

		/// <summary>
		/// Leaves _currentUser null, so SetCurrentUser or NewUserAccount must run before any
		/// project method.
		/// </summary>
		public StateDataManager(string connectionString, ISelectData data)
		{
			_data = data;
			_projectRepository = new WebProjectRepository( data);
			_projectData = new Selectprojectdata( connectionString );
		}

		/// <summary>
		/// Gets the current user account for this session.
		/// </summary>
		/// <value>The user.</value>
		public SelectUser User
		{
			get { return _currentUser; }
		}

        public List<AvailableProjectModel> GetAvaliableProjects()
        {
            // Lists only the current user's projects that are not auto-saves, newest LastUpdate
            // first; SaveProject is what clears IsAutoSave.
            EnsureCurrentUser();

            return ( from project in _projectData.Projects
                     where project.UserId == _currentUser.Id && project.IsAutoSave == false
                     orderby project.LastUpdate descending
                     select new AvailableProjectModel
                     {
                         ProjectID = project.Id,
                         LastModified = project.LastUpdate,
                         Name = project.Title
                     } ).ToList();
        }

        /// <summary>
        /// Same query as the other overload, cut to the first numberToGet rows; a value of zero or
        /// less yields an empty list.
        /// </summary>
        public List<AvailableProjectModel> GetAvaliableProjects(int numberToGet)
        {
            EnsureCurrentUser();

            return (from project in _projectData.Projects
                    where project.UserId == _currentUser.Id && project.IsAutoSave == false
                    orderby project.LastUpdate descending
                    select new AvailableProjectModel
                    {
                        ProjectID = project.Id,
                        LastModified = project.LastUpdate,
                        Name = project.Title
                    }).Take(numberToGet).ToList();
        }

		/// <summary>
		/// Saves the last loaded project as new.
		/// </summary>
		public void SaveProjectAsNew()
		{
			// A fresh Project replaces LastSave, so SaveProject copies the working project into a
			// new entity instead of overwriting the earlier save.
			_currentUser.Project.LastSave = new Project();
			SaveProject();
		}

		/// <summary>
		/// Saves the last loaded project.
		/// </summary>
		public void SaveProject()
		{
			EnsureCurrentUser();

			if ( _currentUser.Project.LastSave == null )
			{
				_currentUser.Project.LastSave = new Project();
			}

			// LastSave is a tracked entity, so the copied values are only written to the database
			// at the next CommitChanges.
			Project newState = _currentUser.Project.LastSave;

            // CopyDataMembers also copies the Id column, so the target's own key is captured here
            // and put back afterwards; without that, the save would take the working project's
            // key.
            var newStateId = newState.Id;
			//Copy over all the data.
			CopyDataMembers( _currentUser.Project, newState );
            newState.Id = newStateId;
		    // Marking the copy as a user save makes it appear in GetAvaliableProjects.
		    newState.IsAutoSave = false;
		}

		/// <summary>
		/// Copies the data members.
		/// </summary>
		/// <param name="sourceEntity">The source entity.</param>
		/// <param name="targetEntity">The target entity.</param>
		public void CopyDataMembers( object sourceEntity, object targetEntity )
		{
            // Reads the column list from the context's mapping for the source's type and skips
            // association members, so only plain columns are copied and related entities stay
            // where they are.
            var dataMembers = _projectData.Mapping.GetTable( sourceEntity.GetType() ).RowType.DataMembers.Where( mem => !mem.IsAssociation );

			foreach ( var dataMember in dataMembers )
			{
				// Values are read through the storage accessor, meaning the backing fields, so the
				// comparison does not run property getters.
				object targetValue = dataMember.StorageAccessor.GetBoxedValue( targetEntity );
				object sourceValue = dataMember.StorageAccessor.GetBoxedValue( sourceEntity );

				// Only differing values are written. For example, source Title "A" and target "B"
				// is copied; null on both sides is skipped; a null source over a non-null target
				// writes the null.
				if ( ( sourceValue == null && targetValue != null ) || ( sourceValue != null && !sourceValue.Equals( targetValue ) ) )
				{
					PropertyInfo targetProperty = targetEntity.GetType().GetProperty( dataMember.Name );
					// Writes go through the public property setter, so the context's change
					// tracking sees the new value; members without a public setter are left
					// unchanged.
					if ( targetProperty.GetSetMethod( false ) != null )
					{
						targetProperty.SetValue( targetEntity, targetProperty.GetValue( sourceEntity, null ), null );
					}
				}
			}
		}

		/// <summary>
		/// Loads the project.
		/// </summary>
		/// <param name="projectID">The project ID.</param>
		/// <returns></returns>
		public Project LoadProject( Guid projectID )
		{
			EnsureCurrentUser();
			// Filtering on the user id as well as the project id means a project owned by another
			// user is treated as not found.
			var query = from project in _projectData.Projects
						where project.Id == projectID && project.UserId == _currentUser.Id
						select project;

			var loadedProject = query.FirstOrDefault();

			if ( loadedProject != null )
			{
				return AssignAsCurrentProject( loadedProject );
			}

			// A missing project throws instead of returning null, so callers get either a loaded
			// project or an exception.
			throw new ApplicationException( "Could not find project with id " + projectID );
		}

		private void EnsureCurrentUser()
		{
			if ( _currentUser == null )
			{
                throw new ApplicationException( "No Current User" );
			}
		}

		/// <summary>
		/// Loads by copying the stored project's columns into the user's existing working project,
		/// so the working entity and its key stay the same.
		/// </summary>
		private Project AssignAsCurrentProject( Project project )
		{
			EnsureCurrentUser();
            
            // Kept because CopyDataMembers copies the loaded project's Id over the working
            // project's Id.
            var tempCurrentProjectId = _currentUser.Project.Id;
			CopyDataMembers( project, _currentUser.Project );

            _currentUser.Project.Id = tempCurrentProjectId;
			// The working copy is flagged as an auto-save so it is kept out of
			// GetAvaliableProjects. LastSaveId records which stored project it was loaded from.
			_currentUser.Project.IsAutoSave = true;
		    _currentUser.Project.LastSaveId = project.Id;

			return _currentUser.Project;
		}

		public Project NewProject()
		{
			EnsureCurrentUser();

			// With no current project id, a new project row is built, inserted and committed.
			// Otherwise the existing working project is reset in place and nothing is submitted.
			if ( !_currentUser.CurrentProjectId.HasValue )
			{
				//Create an SelectBusiness.ProjectModel first with all the default values inserted.
                var newProjectModel = new ProjectModel(_data);
                newProjectModel.Online = true;
				// Defaults are applied before Id and UserId are set, so those two values always
				// win over any defaults.
				newProjectModel.InsertDefaults();
				newProjectModel.Id = Guid.NewGuid();
                newProjectModel.UserId = _currentUser.Id;

                Project newProject = new Project();
                // ValueInjecter copies the model's matching properties onto the entity before it
                // is queued for insert.
                newProject.InjectFrom(newProjectModel);

                _projectData.Projects.InsertOnSubmit(newProject);
				_currentUser.CurrentProjectId = newProject.Id;
                // Commits at once, so any other pending changes on the context, such as a user
                // queued by NewUserAccount, are submitted together with the new project.
                CommitChanges();
				// Queries the user again after the submit, so _currentUser is whatever the context
				// now returns for that id.
				SetCurrentUser( _currentUser.Id );
				return newProject;
			}
			else
			{
				//Create a new project using the current project as the model.
				ProjectModel project = new ProjectModel( _data );
                project.Online = true;
                project.InjectFrom(_currentUser.Project);
				// InsertDefaults runs after the current project's values were injected, so any
				// value it sets replaces the one copied from the current project.
				project.InsertDefaults();
				project.UserId = _currentUser.Id;

				//Overwrite the current project.
                _currentUser.Project.InjectFrom(project);
			    return _currentUser.Project;
			}
		}

		/// <summary>
		/// Commits the datacontext changes.
		/// </summary>
		public void CommitChanges()
		{
			// Writes every queued insert, delete and field change on the context in one submit.
			_projectData.SubmitChanges();
		}


		/// <summary>
		/// Sets the current user.
		/// </summary>
		/// <param name="userId">The user id.</param>
		/// <returns></returns>
		public SelectUser SetCurrentUser( Guid userId )
		{
            var query = from user in _projectData.SelectUsers
                        where user.Id == userId
                        select user;

			// If no user has this id, _currentUser becomes null, and later project calls throw "No
			// Current User".
			return _currentUser = query.FirstOrDefault();
		}

        
		/// <summary>
		/// Creates a new user account with the specified userId.
		/// </summary>
		/// <param name="userId">The user id.</param>
		public SelectUser NewUserAccount( Guid userId, string firstName, string surname, string company, string emailaddress, string address1, string address2, string address3, string postcode, string country, string phonenumber )
		{
			// Trim is called on postcode and phonenumber, so a null value for either throws before
			// anything is queued.
			SelectUser user = new SelectUser
			{
				Id = userId,
				FirstName = firstName,
				Surname = surname,
				Company = company,
				EmailAddress = emailaddress,
				AddressLine1 = address1,
				AddressLine2 = address2,
				AddressLine3 = address3,
				Country = country,
				Language = CultureInfo.CurrentCulture.ToString(), //Set the language based on the culture *BEFORE* we start using the locales
				Postcode = postcode.Trim(),
				PhoneNumber = phonenumber.Trim(),
                IsFirstLogin = true
			};

			// Initial working project with display flags and fixed starting values; DisplayTabId
			// comes from configuration.
			Project project = new Project
			{
			    UserId = userId,
			    IsAutoSave = true,
                Title = "New Project",
                ShowAccessories = true,
                ShowDrawing = true,
                ShowEnvelope = true,
                ShowMotorCodes = true,
                ShowPerformance = true,
                ShowSelectionList = true,
                ShowTables = true,
                ShowTechnicalData = true,
                RpmSpeed = 1500,
                PercentLoaded = 100,
                DisplayTabId =  Config.GetSetting("DefaultTabId")
			};

			// The user and project are linked in both directions before insertion, so queuing the
			// user also brings the new project along through the association.
			project.SelectUsers.Add( user );
			user.Project = project;

			_projectData.SelectUsers.InsertOnSubmit( user );
			// Set directly instead of through SetCurrentUser because the user exists only as a
			// pending insert, not yet in the database.
			_currentUser = user;
			// NewProject then runs for this user and takes whichever branch its CurrentProjectId
			// selects; the first branch commits, which also submits this pending user.
			NewProject();
			return user;
		}

		/// <summary>
		/// Creates a new user account with the specified userId.
		/// </summary>
		/// <param name="userId">The user id.</param>
		public SelectUser NewUserAccount( Guid userId, UserDetailsViewModel userDetails )
		{
			// Unlike the other overload, values are taken as given, with no trimming and no
			// culture lookup.
			SelectUser user = new SelectUser
			{
				Id = userId,
				FirstName = userDetails.FirstName,
				Surname = userDetails.Surname,
				Company = userDetails.Company,
				EmailAddress = userDetails.EmailAddress,
				AddressLine1 = userDetails.AddressLine1,
				AddressLine2 = userDetails.AddressLine2,
				AddressLine3 = userDetails.AddressLine3,
				Country = userDetails.Country,
				Language = userDetails.Language,
				Postcode = userDetails.Postcode,
				PhoneNumber = userDetails.PhoneNumber,
                IsFirstLogin = true
			};

			ProjectModel projectModel = new ProjectModel( _data )
			{
				Id = Guid.NewGuid(),
			    Online = true,
				UserId = userId
			};

			// Defaults are applied after Id, Online and UserId are set.
			projectModel.InsertDefaults();

		    Project project = new Project();
            // Copies the model's matching properties into the new Project entity.
            StaticValueInjecter.InjectFrom(project, projectModel);
			project.SelectUsers.Add( user );
			user.Project = project;

            _projectData.SelectUsers.InsertOnSubmit(user);
			_currentUser = user;
			NewProject();
			return user;
		}

        #region IDisposable Members

        /// <summary>
        /// Closes and disposes the connection, then the context itself; nothing after this can use
        /// the context.
        /// </summary>
        public void Dispose()
        {
            _projectData.Connection.Close();
            _projectData.Connection.Dispose();
            _projectData.Dispose();
        }

        #endregion

        public int GetDbVersion()
        {
            // Takes the highest ChangeScript number as the schema version; an empty change-log
            // table gives 0.
            var query = from changeLog in _projectData.ChangeLogs
                        orderby changeLog.ChangeScript descending
                        select changeLog;

            var changeLogItem = query.FirstOrDefault();

            if (changeLogItem != null)
            {
                return changeLogItem.ChangeScript;
            }

            return 0;
        }

		#region Custom Loads

		/// <summary>
		/// Returns the first custom load row for this user and location, or null when none exists.
		/// </summary>
		public CustomLoad GetCustomLoadsForLocation( Guid userId, String location )
		{
			var query = from cl in _projectData.CustomLoads
						where cl.UserId == userId && cl.Location == location
						select cl;

			var customLoad = query.FirstOrDefault();

			return customLoad;
		}

		public void CreateCustomLoads( CustomLoadsModel customLoad )
		{
			CustomLoad customLoadsModel = new CustomLoad
			{
				ID = customLoad.ID,
				UserId = customLoad.UserId,
				Location = customLoad.Location,
			};

			// Day loads are stored as one comma-separated string, each rounded to 2 decimals;
			// three values give "a,b,c", and an empty list gives an empty string.
			var sbDayLoads = new StringBuilder();
			foreach ( var dayLoad in customLoad.DayLoads )
			{
				var dayLoadValue = (double)dayLoad;
				if ( sbDayLoads.Length > 0 ) sbDayLoads.Append( "," );
				sbDayLoads.Append( dayLoadValue.ToRoundedString( 2 ) );
			}
			customLoadsModel.DayLoads = sbDayLoads.ToString();

			var sbNightLoadPercentages = new StringBuilder();
			foreach ( var nightLoadPercentage in customLoad.NightLoadPercentages )
			{
				var nightLoadPercentageValue = (double)nightLoadPercentage;
				if ( sbNightLoadPercentages.Length > 0 ) sbNightLoadPercentages.Append( "," );
				sbNightLoadPercentages.Append( nightLoadPercentageValue.ToRoundedString( 2 ) );
			}
			customLoadsModel.NightLoadPercentages = sbNightLoadPercentages.ToString();

			// Only queued; the row is written at the next CommitChanges.
			_projectData.CustomLoads.InsertOnSubmit( customLoadsModel );
		}

        public void UpdateCustomLoads(CustomLoadsModel customLoad)
        {
            // An existing row is found by user and location, not by ID.
            var customLoadsModel = GetCustomLoadsForLocation(customLoad.UserId, customLoad.Location);
            if (customLoadsModel != null)
            {
                // The stored row's ID is written back into the caller's model, so after the call
                // the model carries the ID of the row it updated.
                customLoad.ID = customLoadsModel.ID;
                customLoadsModel.UserId = customLoad.UserId;
                customLoadsModel.Location = customLoad.Location;

                var sbDayLoads = new StringBuilder();
                foreach (var dayLoad in customLoad.DayLoads)
                {
                    var dayLoadValue = (double)dayLoad;
                    if (sbDayLoads.Length > 0) sbDayLoads.Append(",");
                    sbDayLoads.Append(dayLoadValue.ToRoundedString(2));
                }
                customLoadsModel.DayLoads = sbDayLoads.ToString();

                var sbNightLoadPercentages = new StringBuilder();
                foreach (var nightLoadPercentage in customLoad.NightLoadPercentages)
                {
                    var nightLoadPercentageValue = (double)nightLoadPercentage;
                    if (sbNightLoadPercentages.Length > 0) sbNightLoadPercentages.Append(",");
                    sbNightLoadPercentages.Append(nightLoadPercentageValue.ToRoundedString(2));
                }
                customLoadsModel.NightLoadPercentages = sbNightLoadPercentages.ToString();
            }
            else
            {
                // No row for this user and location means the data is inserted as a new row
                // instead.
                CreateCustomLoads(customLoad);
            }
        }

        public void DeleteCustomLoadsForLocation(Guid userId, String location)
        {
            CustomLoad customLoadsModel = GetCustomLoadsForLocation(userId, location);
            if (customLoadsModel != null)
            {
                // Deletion is queued only; an unknown user and location pair does nothing.
                _projectData.CustomLoads.DeleteOnSubmit(customLoadsModel);
            }
        }

		#endregion

		#region Custom Families

		public int CustomFamilyCountForUser( Guid userId )
		{
			// Counts the user's families on the database side through the query's Count.
			int count = _projectData.CustomFamilies.Where( cf => cf.UserId == userId ).Count();
			return count;
		}

		public CustomFamily GetCustomFamily( Guid customFamilyId )
		{
			CustomFamily customFamily = _projectData.CustomFamilies.Where( cf => cf.ID == customFamilyId ).FirstOrDefault();
			return customFamily;
		}

		public List<CustomFamily> GetCustomFamiliesForUser( Guid userId )
		{
			List<CustomFamily> customFamilies = _projectData.CustomFamilies.Where( cf => cf.UserId == userId ).ToList();
			return customFamilies;
		}

		public void CreateCustomFamily( CustomFamilyModel customFamily )
		{
			CustomFamily customFamilyModel = new CustomFamily
			{
				ID = customFamily.ID,
				UserId = customFamily.UserId,
				Name = customFamily.Name,
			};

			// The base model indexes are joined into one comma-separated string in list order,
			// with no rounding.
			var sb = new StringBuilder();
			foreach ( var baseModelIndex in customFamily.BaseModelIndexes )
			{
				if ( sb.Length > 0 ) sb.Append( "," );
				sb.Append( baseModelIndex );
			}
			customFamilyModel.BaseModelIndexes = sb.ToString();

			_projectData.CustomFamilies.InsertOnSubmit( customFamilyModel );
		}

		public void UpdateCustomFamily( CustomFamilyModel customFamily )
		{
            // Families are matched by ID, unlike custom loads, which are matched by user and
            // location.
            var customFamilyModel = GetCustomFamily(customFamily.ID);
            if (customFamilyModel != null)
            {
                customFamilyModel.ID = customFamily.ID;
                customFamilyModel.UserId = customFamily.UserId;
                customFamilyModel.Name = customFamily.Name;

                var sb = new StringBuilder();
                foreach (var baseModelIndex in customFamily.BaseModelIndexes)
                {
                    if (sb.Length > 0) sb.Append(",");
                    sb.Append(baseModelIndex);
                }
                customFamilyModel.BaseModelIndexes = sb.ToString();
            }
            else
            {
                // An ID with no stored family is inserted as a new one.
                CreateCustomFamily(customFamily);
            }
        }

		public void DeleteCustomFamily( Guid customFamilyId )
		{
			CustomFamily customFamilyModel = GetCustomFamily( customFamilyId );
			if ( customFamilyModel != null )
			{
				_projectData.CustomFamilies.DeleteOnSubmit( customFamilyModel );
			}
		}

		/// <summary>
		/// The name is checked within one user only, so two users may have families with the same
		/// name.
		/// </summary>
		public bool CustomFamilyNameExistsForUser( Guid userId, String name )
		{
			var count = _projectData.CustomFamilies.Where( cf => cf.UserId == userId && cf.Name == name ).Count();

			return count > 0;
		}

		#endregion

		#region Custom Tables

		/// <summary>
		/// Counts only tables that match the user, the condensing-unit flag and the units, which
		/// are stored as their integer value.
		/// </summary>
		public int CustomTableCountForUser( Guid userId, Boolean isCondensingUnitTable, MeasurementUnits units )
		{
			int count = _projectData.CustomTables
				.Where( ct => 
					ct.UserId == userId && 
					ct.IsCondensingUnitTable == isCondensingUnitTable && 
					ct.Units == (int)units
				)
				.Count();
			return count;
		}

		public CustomTable GetCustomTable( Guid customTableId )
		{
			CustomTable customTable = _projectData.CustomTables.Where( ct => ct.ID == customTableId ).FirstOrDefault();
			return customTable;
		}

		public List<CustomTable> GetCustomTablesForUser( Guid userId )
		{
			List<CustomTable> customTables = _projectData.CustomTables.Where( ct => ct.UserId == userId ).ToList();
			return customTables;
		}

		/// <summary>
		/// Gives the same filtered set as CustomTableCountForUser, returned as a list.
		/// </summary>
		public List<CustomTable> GetCustomTablesForUser( Guid userId, MeasurementUnits units, Boolean isCondensingUnitTable )
		{
			List<CustomTable> customTables = _projectData.CustomTables
				.Where( ct => 
					ct.UserId == userId &&
					ct.IsCondensingUnitTable == isCondensingUnitTable &&
					ct.Units == (int)units
				)
				.ToList();

			return customTables;
		}

		public void CreateCustomTable( CustomTableModel customTable )
		{
			CustomTable customTableModel = new CustomTable
			{
				ID = customTable.ID,
				UserId = customTable.UserId,
				Name = customTable.Name,
				ColumnEnd = customTable.ColumnEnd,
				ColumnIncrement = customTable.ColumnIncrement,
				ColumnStart = customTable.ColumnStart,
				RowStart = customTable.RowStart,
				RowIncrement = customTable.RowIncrement,
				RowEnd = customTable.RowEnd,
				IsCondensingUnitTable = customTable.IsCondensingUnitTable,
				IsCustom = customTable.IsCustom,
				CustomColumnCount = customTable.CustomColumnCount,
				CustomRowCount = customTable.CustomRowCount,
				Units = (int)customTable.Units
			};

			// Column and row headers are each stored as a comma-separated string of values rounded
			// to 2 decimals.
			var sbColumnHeaders = new StringBuilder();
			foreach ( var columnHeader in customTable.ColumnHeaders )
			{
				var columnHeaderValue = (double)columnHeader;
				if ( sbColumnHeaders.Length > 0 ) sbColumnHeaders.Append( "," );
				sbColumnHeaders.Append( columnHeaderValue.ToRoundedString( 2 ) );
			}
			customTableModel.ColumnHeaders = sbColumnHeaders.ToString();

			var sbRowHeaders = new StringBuilder();
			foreach ( var rowHeaders in customTable.RowHeaders )
			{
				var rowHeaderValue = (double)rowHeaders;
				if ( sbRowHeaders.Length > 0 ) sbRowHeaders.Append( "," );
				sbRowHeaders.Append( rowHeaderValue.ToRoundedString( 2 ) );
			}
			customTableModel.RowHeaders = sbRowHeaders.ToString();

			// Only queued; the table is written at the next CommitChanges.
			_projectData.CustomTables.InsertOnSubmit( customTableModel );
		}

		public void UpdateCustomTable( CustomTableModel customTable )
		{
			// The table is matched by ID; if none is found, the model is inserted instead.
			CustomTable customTableModel = GetCustomTable( customTable.ID );
			if ( customTableModel != null )
			{
				customTableModel.ID = customTable.ID;
				customTableModel.UserId = customTable.UserId;
				customTableModel.Name = customTable.Name;
				customTableModel.ColumnEnd = customTable.ColumnEnd;
				customTableModel.ColumnIncrement = customTable.ColumnIncrement;
				customTableModel.ColumnStart = customTable.ColumnStart;
				customTableModel.RowStart = customTable.RowStart;
				customTableModel.RowIncrement = customTable.RowIncrement;
				customTableModel.RowEnd = customTable.RowEnd;
				customTableModel.IsCondensingUnitTable = customTable.IsCondensingUnitTable;
				customTableModel.IsCustom = customTable.IsCustom;
				customTableModel.CustomColumnCount = customTable.CustomColumnCount;
				customTableModel.CustomRowCount = customTable.CustomRowCount;

				// Both header lists are rebuilt from the incoming model, replacing the stored
				// strings completely.
				var sbColumnHeaders = new StringBuilder();
				foreach ( var columnHeader in customTable.ColumnHeaders )
				{
					var columnHeaderValue = (double)columnHeader;
					if ( sbColumnHeaders.Length > 0 ) sbColumnHeaders.Append( "," );
					sbColumnHeaders.Append( columnHeaderValue.ToRoundedString( 2 ) );
				}
				customTableModel.ColumnHeaders = sbColumnHeaders.ToString();

				var sbRowHeaders = new StringBuilder();
				foreach ( var rowHeaders in customTable.RowHeaders )
				{
					var rowHeaderValue = (double)rowHeaders;
					if ( sbRowHeaders.Length > 0 ) sbRowHeaders.Append( "," );
					sbRowHeaders.Append( rowHeaderValue.ToRoundedString( 2 ) );
				}
				customTableModel.RowHeaders = sbRowHeaders.ToString();
			}
			else
			{
				CreateCustomTable( customTable );
			}
		}

		/// <summary>
		/// An ID that matches no table does nothing; otherwise the delete is queued until
		/// CommitChanges.
		/// </summary>
		public void DeleteCustomTable( Guid customTableId )
		{
			CustomTable customTableModel = GetCustomTable( customTableId );
			if ( customTableModel != null )
			{
				_projectData.CustomTables.DeleteOnSubmit( customTableModel );
			}
		}

		/// <summary>
		/// Names count as the same only within one user, one units value and one condensing-unit
		/// flag, so the same name may be reused across these groups.
		/// </summary>
		public Boolean CustomTableNameExistsForUser( Guid userId, String name, MeasurementUnits units, Boolean isCondensingUnitTable )
		{
			var count = _projectData.CustomTables
				.Where( ct => 
					ct.UserId == userId && 
					ct.Name == name &&
					ct.Units == (int)units &&
					ct.IsCondensingUnitTable == isCondensingUnitTable
				)
				.Count();

			return count > 0;
		}

		#endregion
	}
}
