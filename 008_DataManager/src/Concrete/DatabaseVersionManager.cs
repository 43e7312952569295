using SelectBusiness.Abstract;
using SelectConfiguration;

namespace DataManager.Concrete
{
    /// <summary>
    /// Class used to get current database version.
    /// </summary>
    public class DatabaseVersionManager : IDatabaseVersionManager
    {
        #region Variables

        /// <summary>
        /// Store data.
        /// </summary>
        protected ISelectData _data;

        #endregion Variables

        #region Properties

        /// <summary>
        /// Gets store data.
        /// </summary>
        protected ISelectData Data
        {
            get { return _data; }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Database version manager constructor.
        /// </summary>
        /// <param name="data">Data store.</param>
        public DatabaseVersionManager(ISelectData data)
        {
            _data = data;
        }

        #endregion Constructor

        #region IDatabaseVersionManager Implementation

        /// <summary>
        /// Gets database revision version (constructed with major 1 revision number)
        /// </summary>
        public string GetDatabaseRevisionVersion()
        {
            var dbVersion = 0;
            // This uses the overload without a user id.
            using (var contextManager = new StateDataManager(Config.ConnectionString(), this.Data))
            {
                dbVersion = contextManager.GetDbVersion();
            }
            // The major number is always 1 and the stored version becomes the second part, so 27
            // gives "1.27".
            return string.Format("1.{0}", dbVersion);
        }

        #endregion IDatabaseVersionManager Implementation
    }
}
