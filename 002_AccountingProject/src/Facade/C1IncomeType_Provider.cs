/*
 * Stores and looks up rows of the C1IncomeType table, choosing per call between a static SQL
 * Server connection and a static OLE DB connection. The choice depends on whether Tools.CnnStrSql
 * is empty. Within OLE DB, a connection string containing "Data.mdb" uses inline SQL, and any
 * other string uses stored procedures from Tools.GiveCommand. Readers map each row through a
 * helper for the matching reader type. Apart from GetAllC1IncomeType, each method opens the
 * connection only when closed, always closes it in finally, and on an exception shows an
 * XtraMessageBox and returns false or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using System.Xml.Serialization;
using System.Windows;
using DevExpress.Xpf.Charts;
using System.Data.SqlClient;
using DevExpress.XtraEditors;
using AccountingProject.Entity;

namespace AccountingProject.Facade
{
    /// <summary>
    /// Every member is static and the two connections are shared by all calls, so one call's Close
    /// also ends any other use of the same connection at that moment.
    /// </summary>
    public class C1IncomeType_Provider
    {
        /// <summary>
        /// Created during type initialization with the value Tools.CnnStr holds then; later changes
        /// to Tools.CnnStr do not reach this object, although the backend test reads
        /// Tools.CnnStrSql on each call.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);

        /// <summary>
        /// Fills inctype from an OLE DB row by column name; IncDetail, IncName, IncUpperID and ID
        /// must all be present. A DBNull text value becomes "", but a DBNull in IncUpperID or ID
        /// makes Convert.ToInt32 throw inside the caller's try, ending in a message box and a null
        /// result.
        /// </summary>
        static void C1IncomeTypeDetails(C1IncomeType inctype, OleDbDataReader dr)
        {
            inctype.IncDetail = dr["IncDetail"].ToString();
            inctype.IncName = dr["IncName"].ToString();
            inctype.IncUpperID = Convert.ToInt32(dr["IncUpperID"]);
            inctype.ID = Convert.ToInt32(dr["ID"]);
        }

        /// <summary>
        /// Mirror of the OLE DB mapping for SqlDataReader; both need the same change when a column
        /// changes.
        /// </summary>
        static void C1IncomeTypeDetailsSql(C1IncomeType inctype, SqlDataReader dr)
        {
            inctype.IncDetail = dr["IncDetail"].ToString();
            inctype.IncName = dr["IncName"].ToString();
            inctype.IncUpperID = Convert.ToInt32(dr["IncUpperID"]);
            inctype.ID = Convert.ToInt32(dr["ID"]);
        }

        /// <summary>
        /// True means the insert ran without an exception; the new ID is not returned, so a caller
        /// has to look the row up again, for example by IncName.
        /// </summary>
        public static bool InsertC1IncomeType(C1IncomeType inctype)
        {
            bool retBool = false;

            // The test is for exactly "", so a whitespace-only Tools.CnnStrSql still selects SQL
            // Server.
            if (Tools.CnnStrSql != "")
            {
                // IncUpperID is an int written into the SQL text; with IncUpperID 5 the statement
                // ends "values(5,@incname,@incdetail)". Name and detail are bound as parameters,
                // with null turned into "".
                SqlCommand cmd = new SqlCommand("insert into C1IncomeType(IncUpperID,IncName,IncDetail) values(" + inctype.IncUpperID + ",@incname,@incdetail)", cnnSql);
                cmd.Parameters.AddWithValue("@incname", inctype.IncName ?? "");
                cmd.Parameters.AddWithValue("@incdetail", inctype.IncDetail ?? "");
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    retBool = true;
                }
                catch (Exception er)
                {
                    retBool = false;
                    XtraMessageBox.Show("C1IncomeType_Provider - InsertC1IncomeType Error:\n" + er.Message);
                }
                finally
                {
                    // The finally Close leaves the shared connection Closed so the next call's
                    // State check reopens it.
                    cnnSql.Close();
                }
            }
            else
            {
                // The two "?" placeholders are bound by position under OLE DB, so the parameter
                // names are ignored and the IncName value must be added before IncDetail.
                OleDbCommand cmd = new OleDbCommand("insert into C1IncomeType(IncUpperID,IncName,IncDetail) values(" + inctype.IncUpperID + ",?,?)", cnn);
                cmd.Parameters.AddWithValue("@incname", inctype.IncName ?? "");
                cmd.Parameters.AddWithValue("@incdetail", inctype.IncDetail ?? "");
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    cmd.ExecuteNonQuery();
                    retBool = true;
                }
                catch (Exception er)
                {
                    retBool = false;
                    XtraMessageBox.Show("C1IncomeType_Provider - InsertC1IncomeType Error:\n" + er.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }

            return retBool;
        }

        /// <summary>
        /// The id is concatenated into the delete statement. The affected-row count is not checked,
        /// so deleting an ID that does not exist still returns true.
        /// </summary>
        public static bool DeleteC1IncomeType(int id)
        {
            bool retBool = false;

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("delete from C1IncomeType where ID=" + id, cnnSql);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    retBool = true;
                }
                catch (Exception er)
                {
                    retBool = false;
                    XtraMessageBox.Show("C1IncomeType_Provider - DeleteC1IncomeType Error:\n" + er.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd = new OleDbCommand("delete from C1IncomeType where ID=" + id, cnn);
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    cmd.ExecuteNonQuery();
                    retBool = true;
                }
                catch (Exception er)
                {
                    retBool = false;
                    XtraMessageBox.Show("C1IncomeType_Provider - DeleteC1IncomeType Error:\n" + er.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return retBool;
        }

        /// <summary>
        /// There is no try/catch here, so an exception from Fill reaches the caller rather than a
        /// message box. DbDataAdapter.Fill opens the connection if it is closed and closes it
        /// afterwards, so the method does no Open or Close of its own.
        /// </summary>
        public static DataTable GetAllC1IncomeType()
        {
            DataTable dt = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1IncomeType");
                SqlDataAdapter MyDataAdapter = new SqlDataAdapter(cmd);
                MyDataAdapter.Fill(dt);
            }
            else
            {
                OleDbCommand cmd;
                // The match on "Data.mdb" is case-sensitive, so another casing of the file name
                // selects the stored-procedure branch.
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetAllC1IncomeType");
                }
                else
                {
                    cmd = new OleDbCommand("Select * from C1IncomeType", cnn);
                }
                OleDbDataAdapter MyDataAdapter = new OleDbDataAdapter(cmd);
                MyDataAdapter.Fill(dt);
                    
            }

            return dt;
        }

        /// <summary>
        /// Each entry reads "IncName - ID"; IncName "Salary" with ID 12 gives "Salary - 12". Any
        /// name that contains " - " leaves the ID recoverable only from after the last separator.
        /// </summary>
        public static List<string> GetAllC1IncomeTypeList()
        {
            List<string> retList = new List<string>();

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1IncomeType");
                SqlDataReader dr = null;
                C1IncomeType inctype = null;

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        inctype = new C1IncomeType();
                        C1IncomeTypeDetailsSql(inctype, dr);
                        retList.Add(inctype.IncName + " - " + inctype.ID.ToString());
                    }
                }
                catch (Exception er)
                {
                    // An error replaces the list with null and drops entries already built, so an
                    // empty list means no rows, and null means the read failed.
                    retList = null;
                    XtraMessageBox.Show("C1IncomeType_Provider - GetAllC1IncomeTypeList Error:\n" + er.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetAllC1IncomeType");
                }
                else
                {
                    cmd = new OleDbCommand("Select * from C1IncomeType", cnn);
                }
                OleDbDataReader dr = null;
                C1IncomeType inctype = null;

                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        inctype = new C1IncomeType();
                        C1IncomeTypeDetails(inctype, dr);
                        retList.Add(inctype.IncName + " - " + inctype.ID.ToString());
                    }
                }
                catch (Exception er)
                {
                    retList = null;
                    XtraMessageBox.Show("C1IncomeType_Provider - GetAllC1IncomeTypeList Error:\n" + er.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }

            return retList;
        }

        public static C1IncomeType GetC1IncomeTypeByID(int recid)
        {
            C1IncomeType retData = null;

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1IncomeTypeByID");
                cmd.Parameters.AddWithValue("@id", recid);
                SqlDataReader dr = null;

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    dr = cmd.ExecuteReader();
                    // Later rows overwrite retData, so the last row read wins. No rows leaves
                    // null, which is also the error result, so callers cannot tell the two apart
                    // from the return value.
                    while (dr.Read())
                    {
                        retData = new C1IncomeType();
                        C1IncomeTypeDetailsSql(retData, dr);
                    }
                }
                catch (Exception er)
                {
                    retData = null;
                    XtraMessageBox.Show("C1IncomeType_Provider - GetC1IncomeTypeByID Error:\n" + er.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1IncomeTypeByID");
                    cmd.Parameters.AddWithValue("@id", recid);
                }
                else
                {
                    cmd = new OleDbCommand("Select * from C1IncomeType where ID=" + recid, cnn);
                }
                OleDbDataReader dr = null;

                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        retData = new C1IncomeType();
                        C1IncomeTypeDetails(retData, dr);
                    }
                }
                catch (Exception er)
                {
                    retData = null;
                    XtraMessageBox.Show("C1IncomeType_Provider - GetC1IncomeTypeByID Error:\n" + er.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return retData;
        }

        /// <summary>
        /// incname goes to AddWithValue as given on the SQL Server and stored-procedure branches.
        /// Only the "Data.mdb" branch replaces null with "", so a null name is sent differently per
        /// backend.
        /// </summary>
        public static C1IncomeType GetC1IncomeTypeByIncName(string incname)
        {
            C1IncomeType retData = null;

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1IncomeTypeByIncName");
                cmd.Parameters.AddWithValue("@incname", incname);
                SqlDataReader dr = null;

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    dr = cmd.ExecuteReader();
                    // Several rows with the same IncName overwrite one another and the last is
                    // returned. The inline query has no ORDER BY, so which row that is is not set
                    // here.
                    while (dr.Read())
                    {
                        retData = new C1IncomeType();
                        C1IncomeTypeDetailsSql(retData, dr);
                    }
                }
                catch (Exception er)
                {
                    retData = null;
                    XtraMessageBox.Show("C1IncomeType_Provider - GetC1IncomeTypeByIncName Error:\n" + er.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1IncomeTypeByIncName");
                    cmd.Parameters.AddWithValue("@incname", incname);
                }
                else
                {
                    // Bound by position; the name "@incname" given below does not affect which
                    // placeholder it fills.
                    cmd = new OleDbCommand("Select * from C1IncomeType where IncName=?", cnn);
                    cmd.Parameters.AddWithValue("@incname", incname ?? "");
                }
                OleDbDataReader dr = null;

                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        retData = new C1IncomeType();
                        C1IncomeTypeDetails(retData, dr);
                    }
                }
                catch (Exception er)
                {
                    retData = null;
                    XtraMessageBox.Show("C1IncomeType_Provider - GetC1IncomeTypeByIncName Error:\n" + er.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return retData;
        }

        /// <summary>
        /// Collects every row whose IncUpperID equals incupperid. An empty list means no match;
        /// null means an exception was caught.
        /// </summary>
        public static List<C1IncomeType> GetC1IncomeTypeByIncUpperID(int incupperid)
        {
            List<C1IncomeType> retList = new List<C1IncomeType>();
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1IncomeTypeByIncUpperID");
                // The SQL Server procedure binds by parameter name, so "@incupid" must equal the
                // name declared by sp_GetC1IncomeTypeByIncUpperID.
                cmd.Parameters.AddWithValue("@incupid", incupperid);
                SqlDataReader dr = null;
                C1IncomeType inctype = null;

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        inctype = new C1IncomeType();
                        C1IncomeTypeDetailsSql(inctype, dr);
                        retList.Add(inctype);
                    }
                }
                catch (Exception er)
                {
                    retList = null;
                    XtraMessageBox.Show("C1IncomeType_Provider - GetC1IncomeTypeByIncUpperID Error:\n" + er.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1IncomeTypeByIncUpperID");
                    cmd.Parameters.AddWithValue("@incupid", incupperid);
                }
                else
                {
                    // Sorting by IncName applies only to this inline query; the stored-procedure
                    // branches keep the order the procedures return.
                    cmd = new OleDbCommand("Select * from C1IncomeType where IncUpperID=" + incupperid + " order by IncName", cnn);
                }
                OleDbDataReader dr = null;
                C1IncomeType inctype = null;

                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        inctype = new C1IncomeType();
                        C1IncomeTypeDetails(inctype, dr);
                        retList.Add(inctype);
                    }
                }
                catch (Exception er)
                {
                    retList = null;
                    XtraMessageBox.Show("C1IncomeType_Provider - GetC1IncomeTypeByIncUpperID Error:\n" + er.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return retList;
        }
    }
}
