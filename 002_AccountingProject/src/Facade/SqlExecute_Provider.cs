/*
 * Opens a new connection for each call, runs the given text once with ExecuteNonQuery, and
 * disposes both the command and the connection when the block ends. Any exception, whether from
 * opening the connection or from the statement, is shown in a message box and returned as false.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace AccountingProject.Facade
{
    /// <summary>
    /// Runs a statement of a version update on the program's database (SQL Server, else OleDb).
    /// </summary>
    public class SqlExecute_Provider
    {
        public static bool SqlExecute(string sql)
        {
            try
            {
                // A null CnnStrSql does not equal "", so it takes the SQL Server branch. Only an
                // exactly empty string falls through to OleDb.
                if (Tools.CnnStrSql != "")
                {
                    using (var cnnSql = new SqlConnection(Tools.CnnStrSql))
                    using (var cmd = new SqlCommand(sql, cnnSql))
                    {
                        cnnSql.Open();
                        // The affected-row count is thrown away, so a statement that changes no
                        // rows still returns true.
                        cmd.ExecuteNonQuery();
                    }
                }
                else
                {
                    using (var cnn = new OleDbConnection(Tools.CnnStr))
                    using (var cmd = new OleDbCommand(sql, cnn))
                    {
                        cnn.Open();
                        cmd.ExecuteNonQuery();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message);
                return false;
            }
        }
    }
}
