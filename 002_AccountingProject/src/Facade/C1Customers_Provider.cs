/*
 * Loads, saves and deletes rows of table C1Customers on SQL Server or an OLE DB source. Each
 * public method branches on Tools.CnnStrSql: a non-empty value uses the shared SqlConnection, and
 * otherwise the shared OleDbConnection is used, where a connection string containing "Data.mdb"
 * gets inline SQL and any other runs the sp_ procedure from Tools.GiveCommand. Rows pass through
 * C1CustomersDetails or C1CustomersDetailsSql, so a new column must be added to both mappers and
 * to the insert and update of both branches. Command errors become a message box plus false or
 * null, except in the DataTable methods, which throw, and GetLastC1CustomersCustCode, which
 * returns an empty string silently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using AccountingProject.Entity;
using DevExpress.Xpf.Core;
using System.Data;

namespace AccountingProject.Facade
{
    public class C1Customers_Provider
    {
        /// <summary>
        /// Shared by every method of the class and built once, from the connection strings read at
        /// type initialization, so a later change to Tools.CnnStr or Tools.CnnStrSql does not reach
        /// them. Methods open them only if Closed and close them in finally.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        public static System.Data.SqlClient.SqlConnection cnnSql = new System.Data.SqlClient.SqlConnection(Tools.CnnStrSql);

        /// <summary>
        /// Copies one OleDb reader row into cst. Text columns holding DBNull become empty strings
        /// through ToString, while a NULL ID makes Convert.ToInt32 throw, which the catch blocks of
        /// this class turn into a message box and a null result.
        /// </summary>
        public static void C1CustomersDetails(C1Customers cst, OleDbDataReader dr)
        {
            cst.ID = Convert.ToInt32(dr["ID"]);
            cst.CustCode = dr["CustCode"].ToString();
            cst.CustTitle = dr["CustTitle"].ToString();
            cst.CustName = dr["CustName"].ToString();
            cst.CustTel = dr["CustTel"].ToString();
            cst.CustFax = dr["CustFax"].ToString();
            cst.CustMail = dr["CustMail"].ToString();
            cst.CustGsm = dr["CustGsm"].ToString();
            cst.CustAuthPerson = dr["CustAuthPerson"].ToString();
            cst.CustAuthPersonGSM = dr["CustAuthPersonGSM"].ToString();
            cst.CustAdress = dr["CustAdress"].ToString();
            cst.CustTaxOffice = dr["CustTaxOffice"].ToString();
            cst.CustTaxNo = dr["CustTaxNo"].ToString();
            // CustDiscount is kept as text whatever the column holds, and insert and update write
            // it back as a string parameter.
            cst.CustDiscount = dr["CustDiscount"].ToString();
            cst.CustImgName = dr["CustImgName"].ToString();
            // CustGroupID may be NULL in the table and maps to 0, so a NULL and a stored 0 look
            // the same on the object, and both are written back as 0 by insert and update.
            if (dr["CustGroupID"] != DBNull.Value)
            {
                cst.CustGroupID = Convert.ToInt32(dr["CustGroupID"]);
            }
            else
            {
                cst.CustGroupID = 0;
            }
        }

        /// <summary>
        /// Same mapping as C1CustomersDetails for SqlDataReader rows; the two must stay
        /// field-for-field identical so both back ends yield equal objects.
        /// </summary>
        public static void C1CustomersDetailsSql(C1Customers cst, System.Data.SqlClient.SqlDataReader dr)
        {
            cst.ID = Convert.ToInt32(dr["ID"]);
            cst.CustCode = dr["CustCode"].ToString();
            cst.CustTitle = dr["CustTitle"].ToString();
            cst.CustName = dr["CustName"].ToString();
            cst.CustTel = dr["CustTel"].ToString();
            cst.CustFax = dr["CustFax"].ToString();
            cst.CustMail = dr["CustMail"].ToString();
            cst.CustGsm = dr["CustGsm"].ToString();
            cst.CustAuthPerson = dr["CustAuthPerson"].ToString();
            cst.CustAuthPersonGSM = dr["CustAuthPersonGSM"].ToString();
            cst.CustAdress = dr["CustAdress"].ToString();
            cst.CustTaxOffice = dr["CustTaxOffice"].ToString();
            cst.CustTaxNo = dr["CustTaxNo"].ToString();
            cst.CustDiscount = dr["CustDiscount"].ToString();
            cst.CustImgName = dr["CustImgName"].ToString();
            if (dr["CustGroupID"] != DBNull.Value)
            {
                cst.CustGroupID = Convert.ToInt32(dr["CustGroupID"]);
            }
            else
            {
                cst.CustGroupID = 0;
            }
        }

        /// <summary>
        /// Inserts cst as a new row and leaves ID to the database; cst.ID is neither sent nor set
        /// afterwards. Returns true when the command ran, and false after showing the error.
        /// </summary>
        public static bool InsertC1Customers(C1Customers cst)
        {
            bool popup = false;

            // A non-empty Tools.CnnStrSql selects SQL Server. The OleDb branch has no Data.mdb
            // split because the same parameterised insert is used for every OLE DB source.
            if (Tools.CnnStrSql != "")
            {
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("insert into C1Customers(CustCode,CustTitle,CustName,CustTel,CustFax,CustMail,CustGsm,CustAuthPerson,CustAuthPersonGSM,CustAdress,CustTaxOffice,CustTaxNo,CustDiscount,CustImgName,CustGroupID) values(@CustCode,@CustTitle,@CustName,@CustTel,@CustFax,@CustMail,@CustGsm,@CustAuthPerson,@CustAuthPersonGSM,@CustAdress,@CustTaxOffice,@CustTaxNo,@CustDiscount,@CustImgName,@CustGroupID)", cnnSql);
                // Null strings become empty strings because SqlClient treats a parameter whose
                // Value is null as not supplied. CustGroupID is an int and is passed as it is.
                cmd.Parameters.AddWithValue("@CustCode", cst.CustCode ?? "");
                cmd.Parameters.AddWithValue("@CustTitle", cst.CustTitle ?? "");
                cmd.Parameters.AddWithValue("@CustName", cst.CustName ?? "");
                cmd.Parameters.AddWithValue("@CustTel", cst.CustTel ?? "");
                cmd.Parameters.AddWithValue("@CustFax", cst.CustFax ?? "");
                cmd.Parameters.AddWithValue("@CustMail", cst.CustMail ?? "");
                cmd.Parameters.AddWithValue("@CustGsm", cst.CustGsm ?? "");
                cmd.Parameters.AddWithValue("@CustAuthPerson", cst.CustAuthPerson ?? "");
                cmd.Parameters.AddWithValue("@CustAuthPersonGSM", cst.CustAuthPersonGSM ?? "");
                cmd.Parameters.AddWithValue("@CustAdress", cst.CustAdress ?? "");
                cmd.Parameters.AddWithValue("@CustTaxOffice", cst.CustTaxOffice ?? "");
                cmd.Parameters.AddWithValue("@CustTaxNo", cst.CustTaxNo ?? "");
                cmd.Parameters.AddWithValue("@CustDiscount", cst.CustDiscount ?? "");
                cmd.Parameters.AddWithValue("@CustImgName", cst.CustImgName ?? "");
                cmd.Parameters.AddWithValue("@CustGroupID", cst.CustGroupID);
                try
                {
                    if (cnnSql.State == System.Data.ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    cmd.ExecuteNonQuery();
                    popup = true;
                }
                catch (Exception ex)
                {
                    popup = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Customers_Provider - InsertC1Customers Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                // OLE DB binds ? placeholders by position and ignores the parameter names, so the
                // AddWithValue calls below must stay in the same order as the column list.
                OleDbCommand cmd = new OleDbCommand("insert into C1Customers(CustCode,CustTitle,CustName,CustTel,CustFax,CustMail,CustGsm,CustAuthPerson,CustAuthPersonGSM,CustAdress,CustTaxOffice,CustTaxNo,CustDiscount,CustImgName,CustGroupID) values(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)", cnn);
                cmd.Parameters.AddWithValue("@CustCode", cst.CustCode ?? "");
                cmd.Parameters.AddWithValue("@CustTitle", cst.CustTitle ?? "");
                cmd.Parameters.AddWithValue("@CustName", cst.CustName ?? "");
                cmd.Parameters.AddWithValue("@CustTel", cst.CustTel ?? "");
                cmd.Parameters.AddWithValue("@CustFax", cst.CustFax ?? "");
                cmd.Parameters.AddWithValue("@CustMail", cst.CustMail ?? "");
                cmd.Parameters.AddWithValue("@CustGsm", cst.CustGsm ?? "");
                cmd.Parameters.AddWithValue("@CustAuthPerson", cst.CustAuthPerson ?? "");
                cmd.Parameters.AddWithValue("@CustAuthPersonGSM", cst.CustAuthPersonGSM ?? "");
                cmd.Parameters.AddWithValue("@CustAdress", cst.CustAdress ?? "");
                cmd.Parameters.AddWithValue("@CustTaxOffice", cst.CustTaxOffice ?? "");
                cmd.Parameters.AddWithValue("@CustTaxNo", cst.CustTaxNo ?? "");
                cmd.Parameters.AddWithValue("@CustDiscount", cst.CustDiscount ?? "");
                cmd.Parameters.AddWithValue("@CustImgName", cst.CustImgName ?? "");
                cmd.Parameters.AddWithValue("@CustGroupID", cst.CustGroupID);
                try
                {
                    if (cnn.State == System.Data.ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    cmd.ExecuteNonQuery();
                    popup = true;
                }
                catch (Exception ex)
                {
                    popup = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Customers_Provider - InsertC1Customers Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return popup;
        }

        /// <summary>
        /// Overwrites every editable column of the row whose ID equals cst.ID. If no row matches,
        /// zero rows are affected and the method still returns true, because only an exception sets
        /// false.
        /// </summary>
        public static bool UpdateC1Customers(C1Customers cst)
        {
            bool popup = false;

            if (Tools.CnnStrSql != "")
            {
                // SqlClient matches parameters by their @names, so here the parameter order need
                // not follow the SET list; in the OleDb branch below it must.
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("update C1Customers set CustName=@CustName,CustTitle=@CustTitle,CustAdress=@CustAdress,CustTel=@CustTel,CustFax=@CustFax,CustGsm=@CustGsm,CustTaxOffice=@CustTaxOffice,CustTaxNo=@CustTaxNo,CustAuthPerson=@CustAuthPerson,CustDiscount=@CustDiscount,CustImgName=@CustImgName,CustGroupID=@CustGroupID,CustMail=@CustMail,CustAuthPersonGSM=@CustAuthPersonGSM where ID=@ID", cnnSql);
                cmd.Parameters.AddWithValue("@CustName", cst.CustName ?? "");
                cmd.Parameters.AddWithValue("@CustTitle", cst.CustTitle ?? "");
                cmd.Parameters.AddWithValue("@CustAdress", cst.CustAdress ?? "");
                cmd.Parameters.AddWithValue("@CustTel", cst.CustTel ?? "");
                cmd.Parameters.AddWithValue("@CustFax", cst.CustFax ?? "");
                cmd.Parameters.AddWithValue("@CustGsm", cst.CustGsm ?? "");
                cmd.Parameters.AddWithValue("@CustTaxOffice", cst.CustTaxOffice ?? "");
                cmd.Parameters.AddWithValue("@CustTaxNo", cst.CustTaxNo ?? "");
                cmd.Parameters.AddWithValue("@CustAuthPerson", cst.CustAuthPerson ?? "");
                cmd.Parameters.AddWithValue("@CustDiscount", cst.CustDiscount ?? "");
                cmd.Parameters.AddWithValue("@CustImgName", cst.CustImgName ?? "");
                cmd.Parameters.AddWithValue("@CustGroupID", cst.CustGroupID);
                cmd.Parameters.AddWithValue("@CustMail", cst.CustMail ?? "");
                cmd.Parameters.AddWithValue("@CustAuthPersonGSM", cst.CustAuthPersonGSM ?? "");
                // ID only selects the row and is not in the SET list, so this method never changes
                // a customer's key.
                cmd.Parameters.AddWithValue("@ID", cst.ID);
                try
                {
                    if (cnnSql.State == System.Data.ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    cmd.ExecuteNonQuery();
                    popup = true;
                }
                catch (Exception ex)
                {
                    popup = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Customers_Provider - UpdateC1Customers Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                // Placeholders are bound by position: the parameter order below mirrors this SET
                // list, with the ID for the WHERE clause last.
                OleDbCommand cmd = new OleDbCommand("update C1Customers set CustName=?,CustTitle=?,CustAdress=?,CustTel=?,CustFax=?,CustGsm=?,CustTaxOffice=?,CustTaxNo=?,CustAuthPerson=?,CustDiscount=?,CustImgName=?,CustGroupID=?,CustMail=?,CustAuthPersonGSM=? where ID=?", cnn);
                cmd.Parameters.AddWithValue("@CustName", cst.CustName ?? "");
                cmd.Parameters.AddWithValue("@CustTitle", cst.CustTitle ?? "");
                cmd.Parameters.AddWithValue("@CustAdress", cst.CustAdress ?? "");
                cmd.Parameters.AddWithValue("@CustTel", cst.CustTel ?? "");
                cmd.Parameters.AddWithValue("@CustFax", cst.CustFax ?? "");
                cmd.Parameters.AddWithValue("@CustGsm", cst.CustGsm ?? "");
                cmd.Parameters.AddWithValue("@CustTaxOffice", cst.CustTaxOffice ?? "");
                cmd.Parameters.AddWithValue("@CustTaxNo", cst.CustTaxNo ?? "");
                cmd.Parameters.AddWithValue("@CustAuthPerson", cst.CustAuthPerson ?? "");
                cmd.Parameters.AddWithValue("@CustDiscount", cst.CustDiscount ?? "");
                cmd.Parameters.AddWithValue("@CustImgName", cst.CustImgName ?? "");
                cmd.Parameters.AddWithValue("@CustGroupID", cst.CustGroupID);
                cmd.Parameters.AddWithValue("@CustMail", cst.CustMail ?? "");
                cmd.Parameters.AddWithValue("@CustAuthPersonGSM", cst.CustAuthPersonGSM ?? "");
                cmd.Parameters.AddWithValue("@ID", cst.ID);
                try
                {
                    if (cnn.State == System.Data.ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    cmd.ExecuteNonQuery();
                    popup = true;
                }
                catch (Exception ex)
                {
                    popup = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Customers_Provider - UpdateC1Customers Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return popup;
        }

        /// <summary>
        /// Removes the row with the given ID. Deleting an ID that does not exist still returns
        /// true, since only an exception sets false.
        /// </summary>
        public static bool DeleteC1Customers(int id)
        {
            bool popup = false;

            if (Tools.CnnStrSql != "")
            {
                // The int is formatted into the command text; for example, id 42 gives "Delete
                // from C1Customers where ID=42".
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("Delete from C1Customers where ID=" + id + "", cnnSql);
                try
                {
                    if (cnnSql.State == System.Data.ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    cmd.ExecuteNonQuery();
                    popup = true;
                }
                catch (Exception ex)
                {
                    popup = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Customers_Provider - DeleteC1Customers Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd = new OleDbCommand("Delete from C1Customers where ID=" + id + "", cnn);
                try
                {
                    if (cnn.State == System.Data.ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    cmd.ExecuteNonQuery();
                    popup = true;
                }
                catch (Exception ex)
                {
                    popup = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Customers_Provider - DeleteC1Customers Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return popup;
        }

        /// <summary>
        /// Fills a DataTable with all customers. The adapter opens the shared connection itself
        /// when it is closed and closes it again, so no Open call is needed. There is no catch
        /// here, so a failing query throws to the caller instead of showing a message box.
        /// </summary>
        public static DataTable GetAllC1Customers()
        {
            DataTable dt = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                // On SQL Server only the procedure is used; the inline Select is reserved for the
                // Data.mdb case below.
                System.Data.SqlClient.SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1Customers");
                System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                da.Fill(dt);
            }
            else
            {
                OleDbCommand cmd;
                // A connection string containing Data.mdb is queried with inline SQL; any other
                // OLE DB source runs sp_GetAllC1Customers.
                if (Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = new OleDbCommand("Select * from C1Customers", cnn);
                }
                else
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetAllC1Customers");
                }
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(dt);
            }
            return dt;
        }

        /// <summary>
        /// Reads the same rows as GetAllC1Customers but maps them into C1Customers objects in
        /// reader order. Returns an empty list when the table is empty and null after an error.
        /// </summary>
        public static List<C1Customers> GetAllC1CustomersList()
        {
            List<C1Customers> cstlist = new List<C1Customers>();

            if (Tools.CnnStrSql != "")
            {
                System.Data.SqlClient.SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1Customers");
                System.Data.SqlClient.SqlDataReader dr = null;
                C1Customers cst = null;
                try
                {
                    if (cnnSql.State == System.Data.ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        // Each row gets a fresh C1Customers; reusing one instance would make every
                        // list entry the same object holding the last row.
                        cst = new C1Customers();
                        C1CustomersDetailsSql(cst, dr);
                        cstlist.Add(cst);
                    }
                }
                catch (Exception ex)
                {
                    // Rows already added are discarded: on any failure while reading, the caller
                    // gets null and never a partial list.
                    cstlist = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Customers_Provider - GetAllC1CustomersList Error:\n" + ex.Message);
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
                    cmd = new OleDbCommand("Select * from C1Customers", cnn);
                }
                else
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetAllC1Customers");
                }
                OleDbDataReader dr = null;
                C1Customers cst = null;
                try
                {
                    if (cnn.State == System.Data.ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        cst = new C1Customers();
                        C1CustomersDetails(cst, dr);
                        cstlist.Add(cst);
                    }
                }
                catch (Exception ex)
                {
                    cstlist = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Customers_Provider - GetAllC1CustomersList Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return cstlist;
        }

        /// <summary>
        /// Returns only the ID and CustTitle columns. Like GetAllC1Customers it has no catch, so
        /// errors reach the caller.
        /// </summary>
        public static DataTable GetAllC1CustomersIDandTitle()
        {
            DataTable dt = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                System.Data.SqlClient.SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1CustomersIDandTitle");
                System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                da.Fill(dt);
            }
            else
            {
                OleDbCommand cmd;
                if (Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = new OleDbCommand("Select ID,CustTitle from C1Customers", cnn);
                }
                else
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetAllC1CustomersIDandTitle");
                }
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(dt);
            }
            return dt;
        }

        /// <summary>
        /// Returns the customer with ID recid, or null if no row matches or the query fails.
        /// </summary>
        public static C1Customers GetC1CustomersByID(int recid)
        {
            C1Customers cst = null;

            if (Tools.CnnStrSql != "")
            {
                System.Data.SqlClient.SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1CustomersByID");
                cmd.Parameters.AddWithValue("@id", recid);
                System.Data.SqlClient.SqlDataReader dr = null;

                try
                {
                    if (cnnSql.State == System.Data.ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    dr = cmd.ExecuteReader();
                    // If several rows come back, each one overwrites cst and the last one read is
                    // returned.
                    while (dr.Read())
                    {
                        cst = new C1Customers();
                        C1CustomersDetailsSql(cst, dr);
                    }
                }
                catch (Exception ex)
                {
                    cst = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Customers_Provider - GetC1CustomersByID Error:\n" + ex.Message);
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
                    // recid is formatted into the SQL; for example, 7 gives "Select * from
                    // C1Customers where ID=7". The procedure path passes it as @id instead.
                    cmd = new OleDbCommand("Select * from C1Customers where ID=" + recid + "", cnn);
                }
                else
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1CustomersByID");
                    cmd.Parameters.AddWithValue("@id", recid);
                }
                OleDbDataReader dr = null;
                try
                {
                    if (cnn.State == System.Data.ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        cst = new C1Customers();
                        C1CustomersDetails(cst, dr);
                    }
                }
                catch (Exception ex)
                {
                    cst = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Customers_Provider - GetC1CustomersByID Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return cst;
        }

        /// <summary>
        /// Looks up a customer by CustCode and returns the last matching row read, or null when
        /// none matches or the query fails.
        /// </summary>
        public static C1Customers GetC1CustomersByCustCode(string cstcode)
        {
            C1Customers cst = null;

            if (Tools.CnnStrSql != "")
            {
                System.Data.SqlClient.SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1CustomersByCustCode");
                cmd.Parameters.AddWithValue("@cstcode", cstcode);
                System.Data.SqlClient.SqlDataReader dr = null;

                try
                {
                    if (cnnSql.State == System.Data.ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    dr = cmd.ExecuteReader();
                    // With duplicate codes the last row wins; for example, two rows with code C001
                    // return whichever the reader yields second.
                    while (dr.Read())
                    {
                        cst = new C1Customers();
                        C1CustomersDetailsSql(cst, dr);
                    }
                }
                catch (Exception ex)
                {
                    cst = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Customers_Provider - GetC1CustomersByCustCode Error:\n" + ex.Message);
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
                    // On this path a null code is sent as an empty string, so it matches rows
                    // whose CustCode is an empty string; the procedure path below passes cstcode
                    // unchanged.
                    cmd = new OleDbCommand("Select * from C1Customers where CustCode=?", cnn);
                    cmd.Parameters.AddWithValue("@cstcode", cstcode ?? "");
                }
                else
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1CustomersByCustCode");
                    cmd.Parameters.AddWithValue("@cstcode", cstcode);
                }

                OleDbDataReader dr = null;
                try
                {
                    if (cnn.State == System.Data.ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        cst = new C1Customers();
                        C1CustomersDetails(cst, dr);
                    }
                }
                catch (Exception ex)
                {
                    cst = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Customers_Provider - GetC1CustomersByCustCode Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return cst;
        }

        /// <summary>
        /// Returns the CustCode from the last row the query yields, or an empty string when there
        /// are no rows or the query fails. Errors are swallowed without a message box, so callers
        /// cannot tell an empty table from a failure.
        /// </summary>
        public static string GetLastC1CustomersCustCode()
        {
            string cdd = "";

            if (Tools.CnnStrSql != "")
            {
                System.Data.SqlClient.SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetLastC1CustomersCustCode");
                System.Data.SqlClient.SqlDataReader dr = null;

                try
                {
                    if (cnnSql.State == System.Data.ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    dr = cmd.ExecuteReader();
                    // If several rows come back, the value from the last one read is kept.
                    while (dr.Read())
                    {
                        cdd = dr["CustCode"].ToString();
                    }
                }
                catch
                {
                    cdd = "";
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
                    // TOP 1 with ID descending picks the row with the highest ID; for example, IDs
                    // 1, 2 and 5 give the CustCode of row 5.
                    cmd = new OleDbCommand("Select TOP 1 CustCode from C1Customers order by ID desc", cnn);
                }
                else
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetLastC1CustomersCustCode");
                }

                OleDbDataReader dr = null;
                try
                {
                    if (cnn.State == System.Data.ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        cdd = dr["CustCode"].ToString();
                    }
                }
                catch
                {
                    cdd = "";
                }
                finally
                {
                    cnn.Close();
                }
            }

            return cdd;
        }
    }
}
