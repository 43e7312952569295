/*
 * Reads and writes rows of the C1DiscountRate table (discount name, detail and customer group
 * name, keyed by ID) through one of two backends. Every public method first checks
 * Tools.CnnStrSql. When it is non-empty, the SQL Server connection and named parameters are used.
 * Otherwise the OleDb connection is used: a connection string containing "Data.mdb" gets inline
 * SQL, and any other gets a stored procedure from Tools.GiveCommand. Both connections are static
 * and shared by all methods. Insert, update, delete and the ID lookup report failures in an
 * XtraMessageBox and return false or null.
 */
using AccountingProject.Entity;

using System;
using System.Linq;
using System.Data.OleDb;
using DevExpress.XtraEditors;
using System.Data;
using System.Data.SqlClient;


namespace AccountingProject.Facade
{
    public class C1DiscountRate_Provider
    {

        /// <summary>
        /// Shared OleDb connection, built once from Tools.CnnStr when the class is first used. It
        /// is used only when Tools.CnnStrSql is empty.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);

        /// <summary>
        /// Shared SQL Server connection, built once from Tools.CnnStrSql. Every method uses it
        /// instead of cnn whenever that string is non-empty.
        /// </summary>
        public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);
        /// <summary>
        /// Copies four columns of the reader's current row into drate, so the caller must already
        /// have called Read. A DBNull text column becomes an empty string through ToString, while a
        /// DBNull ID makes Convert.ToInt32 throw.
        /// </summary>
        private static void C1DiscountRateDetails(C1DiscountRate drate, OleDbDataReader dr)

        {
            drate.CstGroupName = dr["CstGroupName"].ToString();
            drate.DiscName = dr["DiscName"].ToString();
            drate.DiscDetail = dr["DiscDetail"].ToString();
            drate.ID = Convert.ToInt32(dr["ID"]);
        }

        /// <summary>
        /// Same mapping as C1DiscountRateDetails, but for a SqlDataReader; both must change
        /// together when the columns change.
        /// </summary>
        private static void C1DiscountRateDetailsSql(C1DiscountRate drate, SqlDataReader dr)
        {
            drate.CstGroupName = dr["CstGroupName"].ToString();
            drate.DiscName = dr["DiscName"].ToString();
            drate.DiscDetail = dr["DiscDetail"].ToString();
            drate.ID = Convert.ToInt32(dr["ID"]);
        }

        /// <summary>
        /// Inserts a new row without supplying ID, so the database assigns it and drate.ID is left
        /// as it was. Returns true once ExecuteNonQuery runs without throwing.
        /// </summary>
        public static bool InsertC1DiscountRate(C1DiscountRate drate)
        {
            bool insert = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("insert into C1DiscountRate(DiscName,DiscDetail,CstGroupName) values(@discname,@discdetail,@cstgroupname)", cnnSql);
                // A null property is stored as an empty string rather than as DBNull.
                cmd.Parameters.AddWithValue("@discname", (object)drate.DiscName ?? "");
                cmd.Parameters.AddWithValue("@discdetail", (object)drate.DiscDetail ?? "");
                cmd.Parameters.AddWithValue("@cstgroupname", (object)drate.CstGroupName ?? "");
                try
                {
                    // The connection is opened only if it is closed, and the finally block below
                    // closes it after every call, whether or not the command succeeded.
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    insert = true;
                }

                catch (Exception Err)
                {
                    insert = false;
                    XtraMessageBox.Show("C1DiscountRate_Provider - InsertC1DiscountRate Error:\n" + Err.Message);
                }
                finally { cnnSql.Close(); }
            }
            else
            {
                OleDbCommand cmd = new OleDbCommand("insert into C1DiscountRate(DiscName,DiscDetail,CstGroupName) values(?,?,?)", cnn);
                // OleDb binds parameters by position rather than by name, so these three must stay
                // in the same order as the ? placeholders.
                cmd.Parameters.AddWithValue("@discname", (object)drate.DiscName ?? "");
                cmd.Parameters.AddWithValue("@discdetail", (object)drate.DiscDetail ?? "");
                cmd.Parameters.AddWithValue("@cstgroupname", (object)drate.CstGroupName ?? "");
                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    cmd.ExecuteNonQuery();
                    insert = true;
                }

                catch (Exception Err)
                {
                    insert = false;
                    XtraMessageBox.Show("C1DiscountRate_Provider - InsertC1DiscountRate Error:\n" + Err.Message);
                }
                finally { cnn.Close(); }
            }
            return insert;
        }

        /// <summary>
        /// Overwrites the three text columns of the row whose ID equals drate.ID. Returns true even
        /// if no row matched, because the affected-row count from ExecuteNonQuery is not checked.
        /// </summary>
        public static bool UpdateC1DiscountRate(C1DiscountRate drate)
        {
            bool update = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("update C1DiscountRate set DiscName=@discname,DiscDetail=@discdetail,CstGroupName=@cstgroupname where ID=@id", cnnSql);
                cmd.Parameters.AddWithValue("@discname", (object)drate.DiscName ?? "");
                cmd.Parameters.AddWithValue("@discdetail", (object)drate.DiscDetail ?? "");
                cmd.Parameters.AddWithValue("@cstgroupname", (object)drate.CstGroupName ?? "");
                cmd.Parameters.AddWithValue("@id", drate.ID);

                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    update = true;
                }

                catch (Exception Err)
                {
                    update = false;
                    XtraMessageBox.Show("C1DiscountRate_Provider - UpdateC1DiscountRate Error:\n" + Err.Message);
                }
                finally { cnnSql.Close(); }
            }
            else
            {
                OleDbCommand cmd = new OleDbCommand("update C1DiscountRate set DiscName=?,DiscDetail=?,CstGroupName=? where ID=?", cnn);
                cmd.Parameters.AddWithValue("@discname", (object)drate.DiscName ?? "");
                cmd.Parameters.AddWithValue("@discdetail", (object)drate.DiscDetail ?? "");
                cmd.Parameters.AddWithValue("@cstgroupname", (object)drate.CstGroupName ?? "");
                // ID is added last because it fills the fourth ?, the one in the WHERE clause.
                cmd.Parameters.AddWithValue("@id", drate.ID);

                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    cmd.ExecuteNonQuery();
                    update = true;
                }

                catch (Exception Err)
                {
                    update = false;
                    XtraMessageBox.Show("C1DiscountRate_Provider - UpdateC1DiscountRate Error:\n" + Err.Message);
                }
                finally { cnn.Close(); }
            }
            return update;
        }

        /// <summary>
        /// Deletes by ID. As with update, true means the command ran, not that a row existed: for
        /// example, id 999 with no such row still returns true.
        /// </summary>
        public static bool DeleteC1DiscountRate(int id)
        {
            bool delete = false;
            if (Tools.CnnStrSql != "")
            {
                // The int id is concatenated into the command text as a number instead of being
                // passed as a parameter.
                SqlCommand cmd = new SqlCommand("delete from C1DiscountRate  where ID=" + id + "", cnnSql);

                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    delete = true;
                }

                catch (Exception Err)
                {
                    delete = false;
                    XtraMessageBox.Show("C1DiscountRate_Provider - DeleteC1DiscountRate Error:\n" + Err.Message);
                }
                finally { cnnSql.Close(); }
            }
            else
            {
                OleDbCommand cmd = new OleDbCommand("delete from C1DiscountRate  where ID=" + id + "", cnn);

                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    cmd.ExecuteNonQuery();
                    delete = true;
                }

                catch (Exception Err)
                {
                    delete = false;
                    XtraMessageBox.Show("C1DiscountRate_Provider - DeleteC1DiscountRate Error:\n" + Err.Message);
                }
                finally { cnn.Close(); }
            }
            return delete;
        }

        /// <summary>
        /// Returns every row as a DataTable. There is no try/catch here, so a query failure reaches
        /// the caller instead of showing a message box. The adapter's Fill opens and closes the
        /// connection itself when it is closed.
        /// </summary>
        public static DataTable GetAllC1DiscountRate()
        {
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                // The SQL Server path always uses the stored procedure; the Data.mdb switch
                // applies only to OleDb.
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1DiscountRate");                
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);

            }
            else
            {
                OleDbCommand cmd;

                // A Data.mdb file gets inline SQL sorted by DiscName, while any other OleDb source
                // calls the stored procedure.
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetAllC1DiscountRate");
                }
                else
                {
                    cmd = new OleDbCommand("Select * from C1DiscountRate order by DiscName asc", cnn);
                }
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(dt);
            }

            return dt;
        }

        /// <summary>
        /// Loads one row by ID into a new C1DiscountRate. Returns null when no row comes back, or
        /// when an error occurs, in which case the error is also shown. If several rows come back,
        /// the loop keeps only the last one.
        /// </summary>
        public static C1DiscountRate GetC1DiscountRateByID(int recid)
        {
            C1DiscountRate drate = null;

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1DiscountRateByID");
                cmd.Parameters.AddWithValue("@id", recid);

                SqlDataReader dr = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {

                        drate = new C1DiscountRate();
                        C1DiscountRateDetailsSql(drate, dr);

                    }
                }

                catch (Exception Err)
                {
                    drate = null;

                    XtraMessageBox.Show("C1DiscountRate_Provider - GetC1DiscountRateByID Error:\n" + Err.Message);
                }

                finally { cnnSql.Close(); }
            }
            else
            {
                OleDbCommand cmd;

                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1DiscountRateByID");
                    cmd.Parameters.AddWithValue("@id", recid);
                }
                else
                {
                    // Here recid is concatenated into the text, while the stored-procedure branch
                    // passes it as @id.
                    cmd = new OleDbCommand("Select * from C1DiscountRate where ID=" + recid, cnn);
                }

                OleDbDataReader dr = null;
                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        drate = new C1DiscountRate();
                        C1DiscountRateDetails(drate, dr);
                    }
                }

                catch (Exception Err)
                {
                    drate = null;
                    XtraMessageBox.Show("C1DiscountRate_Provider - GetC1DiscountRateByID Error:\n" + Err.Message);
                }
                finally { cnn.Close(); }

            }
            return drate;
        }

        /// <summary>
        /// Despite the count-like variable name, returns the ID of the last row the query yields
        /// for cstgname, or 0 if it yields none. For example, if rows with IDs 4 and then 9 come
        /// back, the result is 9. Errors are caught silently and also return 0, so a caller cannot
        /// tell a failure from no match.
        /// </summary>
        public static int C1ControlCstGroupName(string cstgname)
        {
            int recordCount = 0;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_C1ControlCstGroupName");
                cmd.Parameters.AddWithValue("@cstgpname", cstgname);

                SqlDataReader dr = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        recordCount = Convert.ToInt32(dr["ID"]);
                    }
                }
                catch { recordCount = 0; }
                finally { cnnSql.Close(); }
            }
            else
            {
                OleDbCommand cmd;

                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = Tools.GiveCommand(cnn, "sp_C1ControlCstGroupName");
                    cmd.Parameters.AddWithValue("@cstgpname", cstgname);
                }
                else
                {
                    cmd = new OleDbCommand("Select * from C1DiscountRate where CstGroupName=?", cnn);
                    // A null group name is sent as an empty string here, whereas the
                    // stored-procedure branches pass cstgname unchanged.
                    cmd.Parameters.AddWithValue("@cstgpname", (object)cstgname ?? "");
                }

                OleDbDataReader dr = null;
                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        // Each row overwrites the previous value, so only the last row's ID is
                        // kept.
                        recordCount = Convert.ToInt32(dr["ID"]);
                    }
                }
                catch { recordCount = 0; }
                finally { cnn.Close(); }
            }
            return recordCount;
        }



    }
}
