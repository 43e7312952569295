/*
 * Loads and saves C1UserData, which holds ID, EditRow and SearchWord. It uses SQL Server through
 * cnnSql when Tools.CnnStrSql is non-empty and the OleDb connection cnn otherwise. On OleDb, a
 * connection string containing "Data.mdb" gets literal SQL, and any other uses the
 * sp_GetC1UserData and sp_UpdateC1UserData commands from Tools.GiveCommand. Neither method throws.
 * On failure each shows a DevExpress message box, after which the read returns null and the update
 * returns false.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows;
using AccountingProject.Data;

namespace AccountingProject.Facade
{
    public class C1UserData_Provider
    {
        /// <summary>
        /// Static connections shared by both methods, one per back end. Each method opens the one
        /// it needs only when it is closed and closes it in finally.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(AccountingProject.Data.Tools.CnnStr);
        public static SqlConnection cnnSql = new SqlConnection(AccountingProject.Data.Tools.CnnStrSql);

        /// <summary>
        /// Returns the last row read, or null both when the table is empty and when reading fails.
        /// A null result therefore does not tell the caller which of the two happened.
        /// </summary>
        public static AccountingProject.Entity.C1UserData GetC1UserData()
        {
            AccountingProject.Entity.C1UserData c1ud = null;

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1UserData");
                SqlDataReader oReader = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed) { cnnSql.Open(); }
                    oReader = cmd.ExecuteReader();
                    while (oReader.Read())
                    {
                        c1ud = new AccountingProject.Entity.C1UserData();
                        c1ud.ID = Convert.ToInt32(oReader["ID"]);
                        // Convert.ToInt32 throws on a DBNull EditRow or ID, which sends control to
                        // the catch below.
                        c1ud.EditRow = Convert.ToInt32(oReader["EditRow"]);
                        c1ud.SearchWord = oReader["SearchWord"].ToString();
                    }
                }
                catch (Exception exc)
                {
                    // Discards any object built before the failure, so the caller never receives a
                    // partly read record.
                    c1ud = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1UserData_Provider - GetC1UserData Error:\n" + exc.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;
                if (!AccountingProject.Data.Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1UserData");
                }
                else
                {
                    cmd = new OleDbCommand("Select * from C1UserData", cnn);
                }

                OleDbDataReader oReader = null;
                try
                {
                    if (cnn.State == ConnectionState.Closed) { cnn.Open(); }
                    oReader = cmd.ExecuteReader();
                    while (oReader.Read())
                    {
                        c1ud = new AccountingProject.Entity.C1UserData();
                        c1ud.ID = Convert.ToInt32(oReader["ID"]);
                        c1ud.EditRow = Convert.ToInt32(oReader["EditRow"]);
                        c1ud.SearchWord = oReader["SearchWord"].ToString();
                    }
                }
                catch (Exception exc)
                {
                    c1ud = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1UserData_Provider - GetC1UserData Error:\n" + exc.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return c1ud;
        }

        /// <summary>
        /// Writes EditRow and SearchWord for the row whose ID equals ud.ID. Returns true when the
        /// command runs and false after showing the error.
        /// </summary>
        public static bool UpdateC1UserData(AccountingProject.Entity.C1UserData ud)
        {
            bool result = false;

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_UpdateC1UserData");
                // SearchWord falls back to "" here, as in the Access branch below.
                cmd.Parameters.AddWithValue("@sword", ud.SearchWord ?? "");
                cmd.Parameters.AddWithValue("@row", ud.EditRow);
                cmd.Parameters.AddWithValue("@id", ud.ID);

                try
                {
                    if (cnnSql.State == ConnectionState.Closed) { cnnSql.Open(); }
                    cmd.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception exc)
                {
                    result = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1UserData_Provider - UpdateC1UserData Error:\n" + exc.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;
                if (!AccountingProject.Data.Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = Tools.GiveCommand(cnn, "sp_UpdateC1UserData");
                    // OleDb passes parameters by position even for a procedure call. The order
                    // @sword, @row, @id must therefore follow the procedure's own parameter order;
                    // the names are not matched.
                    cmd.Parameters.AddWithValue("@sword", ud.SearchWord ?? "");
                    cmd.Parameters.AddWithValue("@row", ud.EditRow);
                    cmd.Parameters.AddWithValue("@id", ud.ID);
                }
                else
                {
                    // Here the order is EditRow, SearchWord, ID, because that is the order of the
                    // "?" markers in this statement, unlike the procedure branch above.
                    cmd = new OleDbCommand("Update C1UserData set EditRow=?,SearchWord=? where ID=?", cnn);
                    cmd.Parameters.AddWithValue("?", ud.EditRow);
                    cmd.Parameters.AddWithValue("?", ud.SearchWord ?? "");
                    cmd.Parameters.AddWithValue("?", ud.ID);
                }
                try
                {
                    if (cnn.State == ConnectionState.Closed) { cnn.Open(); }
                    cmd.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception exc)
                {
                    result = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1UserData_Provider - UpdateC1UserData Error:\n" + exc.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return result;
        }
    }
}
