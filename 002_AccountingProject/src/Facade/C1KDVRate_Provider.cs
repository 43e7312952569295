/*
 * Reads and writes rows of the C1KDVRate table (ID, KdvDetail, KdvRate) through one of two ADO.NET
 * back ends chosen on each call: SqlClient when Tools.CnnStrSql holds text, OleDb otherwise. Both
 * back ends use static connections shared by every method, which open them on demand and close
 * them when done. Insert and delete report success as a bool. The by-ID lookup maps a reader row
 * into a C1KDVRate through the private detail helpers, and the list method returns a filled
 * DataTable. Insert, delete and lookup show failures in an XtraMessageBox instead of throwing
 * them.
 */
using System;
using System.Linq;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data;
using AccountingProject.Entity;
using DevExpress.XtraEditors;
using System.Windows;

namespace AccountingProject.Facade
{
    public class C1KDVRate_Provider
    {
        /// <summary>
        /// These are static, so every method of the class shares them. Each connection string is
        /// read from Tools once, when the class is first used.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);

        /// <summary>
        /// Copies the current reader row into krate. Text columns go through ToString. ID goes
        /// through Convert.ToInt32, which throws on DBNull, and the caller's catch block handles
        /// that exception.
        /// </summary>
        private static void C1KDVRateDetails(C1KDVRate krate, OleDbDataReader dr)
        {
            krate.KdvRate = dr["KdvRate"].ToString();
            krate.KdvDetail = dr["KdvDetail"].ToString();  
            krate.ID = Convert.ToInt32(dr["ID"]);
        }

        /// <summary>
        /// Does the same mapping as C1KDVRateDetails for SqlClient readers, so the two must change
        /// together when columns change.
        /// </summary>
        private static void C1KDVRateDetailsSql(C1KDVRate krate, SqlDataReader dr)
        {
            krate.KdvRate = dr["KdvRate"].ToString();
            krate.KdvDetail = dr["KdvDetail"].ToString();
            krate.ID = Convert.ToInt32(dr["ID"]);
        }

        public static bool InsertC1KDVRate(C1KDVRate krate)
        {
            bool flag = false;
            // Any non-empty SQL Server connection string selects the SqlClient branch; the OleDb
            // branch runs only when it is empty.
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("insert into C1KDVRate(KdvDetail,KdvRate) values(@KdvDetail,@KdvRate)", cnnSql);
                // A null property is stored as an empty string, so this method never writes NULL
                // into these columns.
                cmd.Parameters.AddWithValue("@KdvDetail", krate.KdvDetail ?? "");
                cmd.Parameters.AddWithValue("@KdvRate", krate.KdvRate ?? "");
                try
                {
                    // Another call may have left the shared connection open, so it is opened only
                    // when closed. The finally block closes it either way.
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    flag = true;
                }
                catch (Exception ex)
                {
                    flag = false;
                    XtraMessageBox.Show("C1KDVRate_Provider - InsertC1KDVRate Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                // OleDb ignores parameter names and binds by position, so the AddWithValue calls
                // must keep the column order of the text: KdvDetail first, then KdvRate.
                OleDbCommand cmd = new OleDbCommand("insert into C1KDVRate(KdvDetail,KdvRate) values(?,?)", cnn);
                cmd.Parameters.AddWithValue("?", krate.KdvDetail ?? "");
                cmd.Parameters.AddWithValue("?", krate.KdvRate ?? "");
                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    cmd.ExecuteNonQuery();
                    flag = true;
                }
                catch (Exception ex)
                {
                    flag = false;
                    XtraMessageBox.Show("C1KDVRate_Provider - InsertC1KDVRate Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            // True only means the command ran without an exception; the count of affected rows is
            // not checked.
            return flag;
        }

        public static bool DeleteC1KDVRate(int id)
        {
            bool flag = false;
            if (Tools.CnnStrSql != "")
            {
                // The integer is written into the text, so id 7 gives "delete from C1KDVRate
                // where ID=7". An ID that matches no row still returns true.
                SqlCommand cmd = new SqlCommand("delete from C1KDVRate  where ID=" + id, cnnSql);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    flag = true;
                }
                catch (Exception ex)
                {
                    flag = false;
                    XtraMessageBox.Show("C1KDVRate_Provider - DeleteC1KDVRate Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd = new OleDbCommand("delete from C1KDVRate  where ID=" + id, cnn);
                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    cmd.ExecuteNonQuery();
                    flag = true;
                }
                catch (Exception ex)
                {
                    flag = false;
                    XtraMessageBox.Show("C1KDVRate_Provider - DeleteC1KDVRate Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return flag;
        }

        /// <summary>
        /// There is no try/catch here, so a failed query throws to the caller. DataAdapter.Fill
        /// opens a closed connection itself and closes it again afterwards.
        /// </summary>
        public static DataTable GetAllC1KDVRate()
        {
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmdsql = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1KDVRate");
                SqlDataAdapter adpsql = new SqlDataAdapter(cmdsql);
                adpsql.Fill(dt);
            }
            else
            {
                OleDbCommand cmd;
                // This case-sensitive check picks the OleDb query. Without "Data.mdb" in the
                // connection string, Tools.GiveCommand builds the command from the procedure name;
                // with it, a plain select over the whole table is used.
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                    cmd = Tools.GiveCommand(cnn, "sp_GetAllC1KDVRate");
                else
                    cmd = new OleDbCommand("Select * from C1KDVRate", cnn);
                OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                adp.Fill(dt);
            }
            return dt;
        }

        /// <summary>
        /// Returns null when no row has the ID or when the query fails. If several rows match,
        /// krate is replaced on each pass, so the last row read wins.
        /// </summary>
        public static C1KDVRate GetC1KDVRateByID(int recid)
        {
            C1KDVRate krate = null;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmdsql = new SqlCommand("Select * from C1KDVRate where ID=" + recid, cnnSql);
                SqlDataReader drsql = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    drsql = cmdsql.ExecuteReader();
                    while (drsql.Read())
                    {
                        krate = new C1KDVRate();
                        C1KDVRateDetailsSql(krate, drsql);
                    }
                }
                catch (Exception ex)
                {
                    // A row can be half mapped when the helper throws, so krate is cleared rather
                    // than returned partly filled.
                    krate = null;
                    XtraMessageBox.Show("C1KDVRate_Provider - GetC1KDVRateByID Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd = new OleDbCommand("Select * from C1KDVRate where ID=" + recid, cnn);
                OleDbDataReader dr = null;
                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        krate = new C1KDVRate();
                        C1KDVRateDetails(krate, dr);
                    }
                }
                catch (Exception ex)
                {
                    krate = null;
                    XtraMessageBox.Show("C1KDVRate_Provider - GetC1KDVRateByID Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }

            return krate;
        }

    }
}
