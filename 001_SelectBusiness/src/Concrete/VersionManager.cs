/*
 * Reports database, data and software version text by delegating to a select data manager, an
 * optional database version manager and the configuration's assembly version. The revision lookup
 * tries the database version manager first, then the select data's version info, and returns the
 * fixed text "DB Unavailable" when neither is available. The data version and full version info
 * read the select data's version info directly.
 */
using SelectConfiguration;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Concrete
{
    public class VersionManager : IVersionManager
    {
        private readonly ISelectDataManager _selectData;
        private readonly IDatabaseVersionManager _databaseVersionManager;

        public ISelectDataManager SelectData => _selectData;
        public IDatabaseVersionManager DatabaseVersionManager => _databaseVersionManager;

        public VersionManager(ISelectDataManager selectData, IDatabaseVersionManager databaseVersionManager)
        {
            _selectData = selectData;
            _databaseVersionManager = databaseVersionManager;
        }

        /// <summary>
        /// Leaves the database version manager null, so GetDatabaseRevisionVersion skips its first
        /// branch and reads the revision from the select data.
        /// </summary>
        public VersionManager(ISelectDataManager selectData)
        {
            _selectData = selectData;
        }

        public string GetDatabaseRevisionVersion()
        {
            if (DatabaseVersionManager != null)
                return DatabaseVersionManager.GetDatabaseRevisionVersion();

            // A null VersionInfo means no revision can be read, so the method falls through to the
            // fixed fallback text.
            if(_selectData.VersionInfo != null)
            {
                return _selectData.VersionInfo.DataRevision.ToString();
            }

            return "DB Unavailable";
        }

        public string GetDataVersion()
        {
            return SelectData.VersionInfo.DataFullVersionInfo;
        }

        public string GetSoftwareVersion()
        {
            return Config.AssemblyVersion().ToString();
        }

        /// <summary>
        /// Reads only the select data, even when a database version manager was supplied, and the
        /// software version.
        /// </summary>
        public VersionInfoViewModel GetFullVersionInfo()
        {
            return new VersionInfoViewModel
            {
                DataVersion = SelectData.VersionInfo.DataVersion,
                DataRevision = SelectData.VersionInfo.DataRevision,
                SoftwareVersion = Config.AssemblyVersion()
            };
        }
    }
}
