using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace AccountingProject.Facade
{
    /// <summary>
    /// The connection strings every provider opens (set at the start from the settings; an empty
    /// CnnStrSql means OleDb) and the stored-procedure commands on a given connection.
    /// </summary>
    public static class Tools
    {
        public static string CnnStr { get; set; } = "";

        public static string CnnStrSql { get; set; } = "";

        /// <summary>The SQL Server database's name.</summary>
        public static string CnnDBName { get; set; } = "";

        public static OleDbCommand GiveCommand(OleDbConnection cnn, string storedProcedure)
        {
            return new OleDbCommand(storedProcedure, cnn) { CommandType = CommandType.StoredProcedure };
        }

        public static SqlCommand GiveCommandSql(SqlConnection cnn, string storedProcedure)
        {
            return new SqlCommand(storedProcedure, cnn) { CommandType = CommandType.StoredProcedure };
        }
    }
}

namespace AccountingProject.Data
{
    /// <summary>
    /// The same connection strings, answered by AccountingProject.Facade.Tools.
    /// </summary>
    public static class Tools
    {
        public static string CnnStr
        {
            get { return Facade.Tools.CnnStr; }
            set { Facade.Tools.CnnStr = value; }
        }

        public static string CnnStrSql
        {
            get { return Facade.Tools.CnnStrSql; }
            set { Facade.Tools.CnnStrSql = value; }
        }
    }
}
