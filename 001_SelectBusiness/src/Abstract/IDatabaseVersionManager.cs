namespace SelectBusiness.Abstract
{
    /// <summary>
    /// The revision comes back as a string, not as a number or a Version.
    /// </summary>
    public interface IDatabaseVersionManager
    {
        /// <summary>
        /// Returns a string containing the databases revision version.
        /// This represents the original database that your running on.
        /// </summary>
        /// <returns>The database revision version</returns>
        string GetDatabaseRevisionVersion();
    }
}
