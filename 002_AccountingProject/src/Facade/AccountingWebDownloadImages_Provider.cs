/*
 * Reads and deletes rows of the AccountingWebDownloadImages table through one of two back ends
 * chosen on each call: SQL Server when Tools.CnnStrSql is non-empty, otherwise OleDb. On the OleDb
 * path, a connection string containing "Data.mdb" gets inline SQL, while any other gets a stored
 * procedure built by Tools.GiveCommand. Each back end has one static connection that every method
 * in the class shares. The two Details methods copy a data reader's current row into an
 * AccountingWebDownloadImages entity.
 */
using System;
using System.Linq;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data;
using AccountingProject.Entity;

namespace AccountingProject.Facade
{
    public class AccountingWebDownloadImages_Provider
    {
        /// <summary>
        /// Built once when the class is first used and shared by every method. Delete closes it
        /// after each call, so no method may assume it stays open.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);

        #region Details
        /// <summary>
        /// Reads the reader's current row, so the caller must call Read first. Convert.ToInt32
        /// throws if ID is DBNull, and RecordDate is kept as a string, not a DateTime.
        /// </summary>
        public static void StudentWebDownloadImagesDetails(AccountingWebDownloadImages wdi, OleDbDataReader dr)
        {
            wdi.ID = Convert.ToInt32(dr["ID"]);
            wdi.ImgDownloadPath = dr["ImgDownloadPath"].ToString();
            wdi.RecordDate = dr["RecordDate"].ToString();
        }

        public static void StudentWebDownloadImagesDetailsSql(AccountingWebDownloadImages wdi, SqlDataReader dr)
        {
            wdi.ID = Convert.ToInt32(dr["ID"]);
            wdi.ImgDownloadPath = dr["ImgDownloadPath"].ToString();
            wdi.RecordDate = dr["RecordDate"].ToString();
        }
        #endregion

        public static DataTable GetAllAccountingWebDownloadImages()
        {
            DataTable tbl = new DataTable();

            // An empty SQL connection string selects the OleDb branch; any other value sends the
            // query to SQL Server.
            if (Tools.CnnStrSql != "")
            {
                try
                {
                    SqlCommand cmd = new SqlCommand(); cmd = Tools.GiveCommandSql(cnnSql, "sp_AccountingWebDownloadImages");
                    SqlDataAdapter adp = new SqlDataAdapter(cmd);
                    // Fill opens a closed connection and restores its state afterward, so no
                    // explicit Open or Close is needed here.
                    adp.Fill(tbl);
                }
                catch
                {
                    // Any failure yields null rather than an empty table, so callers must test for
                    // null before reading rows.
                    tbl = null;
                }
            }
            else
            {
                try
                {
                    OleDbCommand cmd; if (Tools.CnnStr.Contains("Data.mdb")) cmd = new OleDbCommand("select * from AccountingWebDownloadImages", cnn);
                    else cmd = Tools.GiveCommand(cnn, "sp_AccountingWebDownloadImages");
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(tbl);
                }
                catch
                {
                    tbl = null;
                }
            }
            return tbl;
        }

        #region Delete Student Web Download Images
        public static bool DeleteAccountingWebDownloadImages(int debtid)
        {
            bool success = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand();
                cmd = Tools.GiveCommandSql(cnnSql, "sp_AccountingWebDownloadImagesDelete");
                cmd.Parameters.AddWithValue("@ID", debtid);
                try
                {
                    // Opens only when closed, but the finally block closes it regardless, so a
                    // caller that held it open finds it closed afterward.
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    success = true;
                }
                catch (Exception exp)
                {
                    success = false;
                    // The error is shown in a message box and swallowed; the caller only sees
                    // false.
                    DevExpress.XtraEditors.XtraMessageBox.Show("StudentWebDownloadImages_Provider - DeleteAccountingWebDownloadImages Error:\n" + exp.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;
                if (Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = new OleDbCommand("delete from AccountingWebDownloadImages where ID=@ID", cnn);
                    // OleDb binds parameters by position, not name, so the single @ID placeholder
                    // takes this value.
                    cmd.Parameters.AddWithValue("@ID", debtid);
                }
                else
                {
                    cmd = Tools.GiveCommand(cnn, "sp_AccountingWebDownloadImagesDelete");
                    cmd.Parameters.AddWithValue("@ID", debtid);
                }

                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    cmd.ExecuteNonQuery();
                    success = true;
                }
                catch (Exception exp)
                {
                    success = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("StudentWebDownloadImages_Provider - DeleteStudentWebDownloadImages Error:\n" + exp.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return success;
        }
        #endregion
    }
}
