/*
 * Reads and writes rows of the C1ExpenseType table through one of two static connections. SQL
 * Server is used when Tools.CnnStrSql is non-empty, and OLE DB otherwise. On the OLE DB side, a
 * connection string containing "Data.mdb" switches from stored procedures built by
 * Tools.GiveCommand to inline SQL text. Every reader turns rows into C1ExpenseType objects through
 * one of two mapping helpers, one per reader type. Every method except GetAllC1ExpenseType opens
 * the connection if it is closed and closes it in finally; on an exception it shows an
 * XtraMessageBox and returns false or null instead of rethrowing.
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
    /// Holds no state except the two static connections, so every caller in the process shares the
    /// same connection objects.
    /// </summary>
    public class C1ExpenseType_Provider
    {
        /// <summary>
        /// Built once, during type initialization, from the value Tools.CnnStr has at that moment.
        /// The backend test in each method reads Tools.CnnStrSql afresh on every call, so both
        /// strings need their final values before this class is first touched.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);

        /// <summary>
        /// Copies one OLE DB row into extype. Columns are read by name, so the query or procedure
        /// must return ExDetail, ExName, ExUpperID and ID. A DBNull text column becomes "" through
        /// ToString. A DBNull in either integer column makes Convert.ToInt32 throw, and the
        /// caller's catch turns that into a message box and a null result.
        /// </summary>
        static void C1ExpenseTypeDetails(C1ExpenseType extype, OleDbDataReader dr)
        {
            extype.ExDetail = dr["ExDetail"].ToString();
            extype.ExName = dr["ExName"].ToString();
            extype.ExUpperID = Convert.ToInt32(dr["ExUpperID"]);
            extype.ID = Convert.ToInt32(dr["ID"]);
        }

        /// <summary>
        /// Same mapping for SqlDataReader rows; the two helpers have to be changed together when a
        /// column is added or renamed.
        /// </summary>
        static void C1ExpenseTypeDetailsSql(C1ExpenseType extype, SqlDataReader dr)
        {
            extype.ExDetail = dr["ExDetail"].ToString();
            extype.ExName = dr["ExName"].ToString();
            extype.ExUpperID = Convert.ToInt32(dr["ExUpperID"]);
            extype.ID = Convert.ToInt32(dr["ID"]);
        }

        /// <summary>
        /// Returns true only when ExecuteNonQuery completes without throwing. The generated ID is
        /// not read back, so finding the new row takes a second query, such as
        /// GetC1ExpenseTypeByExName.
        /// </summary>
        public static bool InsertC1ExpenseType(C1ExpenseType extype)
        {
            bool retBool = false;

            // Only an exactly empty Tools.CnnStrSql selects OLE DB; any other value, even
            // whitespace, selects SQL Server.
            if (Tools.CnnStrSql != "")
            {
                // ExUpperID is an int and goes straight into the statement text; ExUpperID 3 gives
                // "values(3,@exname,@exdetail)". The two strings are named parameters, with null
                // replaced by "" so a value is always supplied.
                SqlCommand cmd = new SqlCommand("insert into C1ExpenseType(ExUpperID,ExName,ExDetail) values(" + extype.ExUpperID + ",@exname,@exdetail)", cnnSql);
                cmd.Parameters.AddWithValue("@exname", extype.ExName ?? "");
                cmd.Parameters.AddWithValue("@exdetail", extype.ExDetail ?? "");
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
                    XtraMessageBox.Show("C1ExpenseType_Provider - InsertC1ExpenseType Error:\n" + er.Message);
                }
                finally
                {
                    // Closing in finally returns the shared connection to Closed, which the State
                    // check at the top of the next call relies on to reopen it.
                    cnnSql.Close();
                }
            }
            else
            {
                // OLE DB binds "?" placeholders by position, not by name. The "@exname" and
                // "@exdetail" names below have no effect, and the two AddWithValue calls must stay
                // in ExName, ExDetail order.
                OleDbCommand cmd = new OleDbCommand("insert into C1ExpenseType(ExUpperID,ExName,ExDetail) values(" + extype.ExUpperID + ",?,?)", cnn);
                cmd.Parameters.AddWithValue("@exname", extype.ExName ?? "");
                cmd.Parameters.AddWithValue("@exdetail", extype.ExDetail ?? "");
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
                    XtraMessageBox.Show("C1ExpenseType_Provider - InsertC1ExpenseType Error:\n" + er.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }

            return retBool;
        }

        /// <summary>
        /// Deletes by ID, with the int concatenated into the SQL. The row count from
        /// ExecuteNonQuery is ignored, so an ID with no row still returns true.
        /// </summary>
        public static bool DeleteC1ExpenseType(int id)
        {
            bool retBool = false;

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("delete from C1ExpenseType where ID=" + id, cnnSql);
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
                    XtraMessageBox.Show("C1ExpenseType_Provider - DeleteC1ExpenseType Error:\n" + er.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd = new OleDbCommand("delete from C1ExpenseType where ID=" + id, cnn);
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
                    XtraMessageBox.Show("C1ExpenseType_Provider - DeleteC1ExpenseType Error:\n" + er.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }

            return retBool;
        }

        /// <summary>
        /// This method has no try/catch, so a failed query throws to the caller instead of showing
        /// a message. DbDataAdapter.Fill opens a closed connection itself and closes it again
        /// afterwards, which is why there is no explicit Open or Close here.
        /// </summary>
        public static DataTable GetAllC1ExpenseType()
        {
            DataTable dt = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1ExpenseType");
                SqlDataAdapter MyDataAdapter = new SqlDataAdapter(cmd);
                MyDataAdapter.Fill(dt);
            }
            else
            {
                OleDbCommand cmd;
                // String.Contains is case-sensitive, so a path written as "data.mdb" falls into
                // the stored-procedure branch.
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetAllC1ExpenseType");
                }
                else
                {
                    cmd = new OleDbCommand("Select * from C1ExpenseType", cnn);
                }
                OleDbDataAdapter MyDataAdapter = new OleDbDataAdapter(cmd);
                MyDataAdapter.Fill(dt);
            }

            return dt;
        }

        /// <summary>
        /// Produces display strings "ExName - ID"; ExName "Rent" with ID 7 gives "Rent - 7". A name
        /// that itself contains " - " makes the split ambiguous unless the ID is taken after the
        /// last separator.
        /// </summary>
        public static List<string> GetAllC1ExpenseTypeList()
        {
            List<string> retList = new List<string>();

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1ExpenseType");
                SqlDataReader dr = null;
                C1ExpenseType extype = null;

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        extype = new C1ExpenseType();
                        C1ExpenseTypeDetailsSql(extype, dr);
                        retList.Add(extype.ExName + " - " + extype.ID.ToString());
                    }
                }
                catch (Exception er)
                {
                    // On failure the whole list becomes null rather than empty, and rows already
                    // read are dropped, so callers need a null check before iterating.
                    retList = null;
                    XtraMessageBox.Show("C1ExpenseType_Provider - GetAllC1ExpenseTypeList Error:\n" + er.Message);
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
                    cmd = Tools.GiveCommand(cnn, "sp_GetAllC1ExpenseType");
                }
                else
                {
                    cmd = new OleDbCommand("Select * from C1ExpenseType", cnn);
                }
                OleDbDataReader dr = null;
                C1ExpenseType extype = null;

                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        extype = new C1ExpenseType();
                        C1ExpenseTypeDetails(extype, dr);
                        retList.Add(extype.ExName + " - " + extype.ID.ToString());
                    }
                }
                catch (Exception er)
                {
                    retList = null;
                    XtraMessageBox.Show("C1ExpenseType_Provider - GetAllC1ExpenseTypeList Error:\n" + er.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }

            return retList;
        }

        public static C1ExpenseType GetC1ExpenseTypeByID(int recid)
        {
            C1ExpenseType retData = null;

            if (Tools.CnnStrSql != "") 
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1ExpenseTypeByID");
                cmd.Parameters.AddWithValue("@id", recid);
                SqlDataReader dr = null;

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    dr = cmd.ExecuteReader();
                    // Each row overwrites retData, so the last row read is returned. With no rows
                    // the result stays null, the same value an error produces, so null alone does
                    // not separate "not found" from "failed".
                    while (dr.Read())
                    {
                        retData = new C1ExpenseType();
                        C1ExpenseTypeDetailsSql(retData, dr);
                    }
                }
                catch (Exception er)
                {
                    retData = null;
                    XtraMessageBox.Show("C1ExpenseType_Provider - GetC1ExpenseTypeByID Error:\n" + er.Message);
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
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1ExpenseTypeByID");
                    cmd.Parameters.AddWithValue("@id", recid);
                }
                else
                {
                    cmd = new OleDbCommand("Select * from C1ExpenseType where ID=" + recid, cnn);
                }
                OleDbDataReader dr = null;

                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        retData = new C1ExpenseType();
                        C1ExpenseTypeDetails(retData, dr);
                    }
                }
                catch (Exception er)
                {
                    retData = null;
                    XtraMessageBox.Show("C1ExpenseType_Provider - GetC1ExpenseTypeByID Error:\n" + er.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return retData;
        }

        /// <summary>
        /// The SQL Server and stored-procedure paths hand exname to AddWithValue unchanged. The
        /// "Data.mdb" path substitutes "" for null, so the value sent for a null name depends on
        /// the backend.
        /// </summary>
        public static C1ExpenseType GetC1ExpenseTypeByExName(string exname)
        {
            C1ExpenseType retData = null;

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1ExpenseTypeByExName");
                cmd.Parameters.AddWithValue("@exname", exname);
                SqlDataReader dr = null;

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    dr = cmd.ExecuteReader();
                    // When several rows share one ExName, each replaces the previous one and the
                    // last is returned. The inline query has no ORDER BY, so which row is last is
                    // not fixed by this code.
                    while (dr.Read())
                    {
                        retData = new C1ExpenseType();
                        C1ExpenseTypeDetailsSql(retData, dr);
                    }
                }
                catch (Exception er)
                {
                    retData = null;
                    XtraMessageBox.Show("C1ExpenseType_Provider - GetC1ExpenseTypeByExName Error:\n" + er.Message);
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
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1ExpenseTypeByExName");
                    cmd.Parameters.AddWithValue("@exname", exname);
                }
                else
                {
                    // A single positional placeholder, so the parameter name added below is not
                    // used for binding.
                    cmd = new OleDbCommand("Select * from C1ExpenseType where ExName=?", cnn);
                    cmd.Parameters.AddWithValue("@exname", exname ?? "");
                }
                OleDbDataReader dr = null;

                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        retData = new C1ExpenseType();
                        C1ExpenseTypeDetails(retData, dr);
                    }
                }
                catch (Exception er)
                {
                    retData = null;
                    XtraMessageBox.Show("C1ExpenseType_Provider - GetC1ExpenseTypeByExName Error:\n" + er.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return retData;
        }

        /// <summary>
        /// Returns every row whose ExUpperID equals exupperid. No match gives an empty list; an
        /// error gives null.
        /// </summary>
        public static List<C1ExpenseType> GetC1ExpenseTypeByExUpperID(int exupperid)
        {
            List<C1ExpenseType> retList = new List<C1ExpenseType>();
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1ExpenseTypeByExUpperID");
                // SQL Server binds procedure parameters by name, so "@exupid" has to match the
                // name declared by sp_GetC1ExpenseTypeByExUpperID.
                cmd.Parameters.AddWithValue("@exupid", exupperid);
                SqlDataReader dr = null;
                C1ExpenseType retData = null;

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        retData = new C1ExpenseType();
                        C1ExpenseTypeDetailsSql(retData, dr);
                        retList.Add(retData);
                    }
                }
                catch (Exception er)
                {
                    retList = null;
                    XtraMessageBox.Show("C1ExpenseType_Provider - GetC1ExpenseTypeByExUpperID Error:\n" + er.Message);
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
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1ExpenseTypeByExUpperID");
                    cmd.Parameters.AddWithValue("@exupid", exupperid);
                }
                else
                {
                    // Only this inline query sorts by ExName; the order from the stored procedures
                    // is whatever they return.
                    cmd = new OleDbCommand("Select * from C1ExpenseType where ExUpperID=" + exupperid + " order by ExName", cnn);
                }
                OleDbDataReader dr = null;
                C1ExpenseType retData = null;

                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        retData = new C1ExpenseType();
                        C1ExpenseTypeDetails(retData, dr);
                        retList.Add(retData);
                    }
                }
                catch (Exception er)
                {
                    retList = null;
                    XtraMessageBox.Show("C1ExpenseType_Provider - GetC1ExpenseTypeByExUpperID Error:\n" + er.Message);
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
