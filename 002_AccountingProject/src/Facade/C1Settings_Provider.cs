/*
 * Reads and writes the C1Settings table through one of two static connections. When
 * Tools.CnnStrSql is non-empty, every call goes to SQL Server through cnnSql; otherwise it goes
 * through the OleDb connection cnn built from Tools.CnnStr. On the OleDb side, a connection string
 * containing "Data.mdb" gets plain SQL text, and any other gets the stored-procedure command from
 * Tools.GiveCommand. Each method opens its branch's connection only if it is closed and closes it
 * in finally, so the shared connections sit closed between calls. GetAllC1Settings and
 * UpdateC1Settings rethrow failures as a new Exception, while UpdateSettingsSystemVersion shows a
 * message box and returns false.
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
    public class C1Settings_Provider
    {
        /// <summary>
        /// Shared by every method of this class and created once, when the class is first used; its
        /// connection string is taken from Tools.CnnStr at that moment.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(AccountingProject.Data.Tools.CnnStr);
        /// <summary>
        /// Used only when Tools.CnnStrSql is non-empty; it is built from that string at class
        /// initialization, like cnn.
        /// </summary>
        public static SqlConnection cnnSql = new SqlConnection(AccountingProject.Data.Tools.CnnStrSql);

        /// <summary>
        /// Returns the settings row, or null when the query yields no rows. If several rows come
        /// back, each overwrites the object and the last one read is returned.
        /// </summary>
        public static AccountingProject.Entity.C1Settings GetAllC1Settings()
        {
            AccountingProject.Entity.C1Settings c1settings = null;

            // An empty SQL Server connection string selects the OleDb path. The choice is made
            // again on every call.
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1Settings");
                SqlDataReader oReader = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed) { cnnSql.Open(); }
                    oReader = cmd.ExecuteReader();
                    while (oReader.Read())
                    {
                        c1settings = new AccountingProject.Entity.C1Settings();
                        // ToString turns a DBNull column into an empty string. Convert.ToInt32 on
                        // a DBNull ID or SystemVersionSirasi throws instead, and the catch below
                        // rewraps that error.
                        c1settings.ProductImgPath = oReader["ProductImgPath"].ToString();
                        c1settings.CustomerImgPath = oReader["CustomerImgPath"].ToString();
                        c1settings.DefaultDiscount = oReader["DefaultDiscount"].ToString();
                        c1settings.ID = Convert.ToInt32(oReader["ID"]);
                        c1settings.SystemVersion = oReader["SystemVersion"].ToString();
                        c1settings.SystemVersionSirasi = Convert.ToInt32(oReader["SystemVersionSirasi"]);
                        c1settings.FtpProductImgPath = oReader["FtpProductImgPath"].ToString();
                        c1settings.FtpCustomerImgPath = oReader["FtpCustomerImgPath"].ToString();
                    }
                }
                catch (Exception exc)
                {
                    // Only exc.Message is carried into the new exception; its type and stack trace
                    // are not attached.
                    throw new Exception("C1Settings_Provider - GetAllC1Settings Error :\n" + exc.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;
                // A connection string naming Data.mdb gets a literal SELECT, and any other OleDb
                // source calls sp_GetAllC1Settings. The column mapping below is the same for both.
                if (!AccountingProject.Data.Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetAllC1Settings");
                }
                else
                {
                    cmd = new OleDbCommand("Select * from C1Settings", cnn);
                }

                OleDbDataReader oReader = null;
                try
                {
                    if (cnn.State == ConnectionState.Closed) { cnn.Open(); }
                    oReader = cmd.ExecuteReader();
                    while (oReader.Read())
                    {
                        c1settings = new AccountingProject.Entity.C1Settings();
                        c1settings.ProductImgPath = oReader["ProductImgPath"].ToString();
                        c1settings.CustomerImgPath = oReader["CustomerImgPath"].ToString();
                        c1settings.DefaultDiscount = oReader["DefaultDiscount"].ToString();
                        c1settings.ID = Convert.ToInt32(oReader["ID"]);
                        c1settings.SystemVersion = oReader["SystemVersion"].ToString();
                        c1settings.SystemVersionSirasi = Convert.ToInt32(oReader["SystemVersionSirasi"]);
                        c1settings.FtpProductImgPath = oReader["FtpProductImgPath"].ToString();
                        c1settings.FtpCustomerImgPath = oReader["FtpCustomerImgPath"].ToString();
                    }
                }
                catch (Exception exc)
                {
                    throw new Exception("C1Settings_Provider - GetAllC1Settings Error :\n" + exc.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return c1settings;
        }

        /// <summary>
        /// Writes the two image paths and the discount of the row whose ID equals stg.ID;
        /// SystemVersion and the FTP paths are left untouched. Returns true once ExecuteNonQuery
        /// finishes, even if no row had that ID, because the affected-row count is not checked.
        /// Errors are thrown rather than returned as false.
        /// </summary>
        public static bool UpdateC1Settings(AccountingProject.Entity.C1Settings stg)
        {
            bool result = false;

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("Update C1Settings set ProductImgPath=@pimg,CustomerImgPath=@cimg,DefaultDiscount=@disc where ID=@id", cnnSql);
                // Null strings are stored as empty strings rather than passed as a null parameter
                // value.
                cmd.Parameters.AddWithValue("@pimg", stg.ProductImgPath ?? "");
                cmd.Parameters.AddWithValue("@cimg", stg.CustomerImgPath ?? "");
                cmd.Parameters.AddWithValue("@disc", stg.DefaultDiscount ?? "");
                cmd.Parameters.AddWithValue("@id", stg.ID);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed) { cnnSql.Open(); }
                    cmd.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception exc)
                {
                    result = false;
                    throw new Exception("C1Settings_Provider - UpdateC1Settings Error:\n" + exc.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                // OleDb ignores the "?" names, so the four Add calls must stay in the order
                // ProductImgPath, CustomerImgPath, DefaultDiscount, ID.
                OleDbCommand cmd = new OleDbCommand("Update C1Settings set ProductImgPath=?,CustomerImgPath=?,DefaultDiscount=? where ID=?", cnn);
                cmd.Parameters.AddWithValue("?", stg.ProductImgPath ?? "");
                cmd.Parameters.AddWithValue("?", stg.CustomerImgPath ?? "");
                cmd.Parameters.AddWithValue("?", stg.DefaultDiscount ?? "");
                cmd.Parameters.AddWithValue("?", stg.ID);
                try
                {
                    if (cnn.State == ConnectionState.Closed) { cnn.Open(); }
                    cmd.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception exc)
                {
                    result = false;
                    throw new Exception("C1Settings_Provider - UpdateC1Settings Error:\n" + exc.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Sets SystemVersion and SystemVersionSirasi on every row of C1Settings, since neither
        /// statement has a WHERE clause. Unlike the two methods above, it does not throw: on
        /// failure it shows a DevExpress message box and returns false, so callers have to check
        /// the result.
        /// </summary>
        public static bool UpdateSettingsSystemVersion(string system_version, int system_version_sirasi)
        {
            bool result = false;

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("Update C1Settings set SystemVersion=@ver,SystemVersionSirasi=@order", cnnSql);
                cmd.Parameters.AddWithValue("@ver", system_version ?? "");
                cmd.Parameters.AddWithValue("@order", system_version_sirasi);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed) { cnnSql.Open(); }
                    cmd.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception exc)
                {
                    result = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Settings_Provider - UpdateSettingsSystemVersion Error:\n" + exc.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                // This branch stores the version text and its order. OleDb binds "?" markers by
                // position, so the parameters follow the marker order.
                OleDbCommand cmd = new OleDbCommand("Update C1Settings set SystemVersion=?,SystemVersionSirasi=?", cnn);
                cmd.Parameters.AddWithValue("?", system_version ?? "");
                cmd.Parameters.AddWithValue("?", system_version_sirasi);
                try
                {
                    if (cnn.State == ConnectionState.Closed) { cnn.Open(); }
                    cmd.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception exc)
                {
                    result = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Settings_Provider - UpdateSettingsSystemVersion Error:\n" + exc.Message);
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
