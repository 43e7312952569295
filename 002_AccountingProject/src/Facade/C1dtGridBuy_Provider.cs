/*
 * Reads and writes rows of the C1dtGridBuy table through one of three back ends, chosen again on
 * every call. SQL Server is used when Tools.CnnStrSql is non-empty. Otherwise OleDb is used: it
 * calls named stored procedures, unless Tools.CnnStr contains "Data.mdb", in which case it runs
 * inline SQL text. Each public method builds its command for the chosen back end, opens the shared
 * static connection only if it is closed, runs the command and closes the connection in a finally
 * block. Reader rows become C1dtGridBuy objects through two Details mappers, one per reader type,
 * and failures inside try blocks are shown in an XtraMessageBox and reported as false or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using AccountingProject.Entity;
using System.Data.OleDb;
using System.Windows;
using DevExpress.XtraEditors;
using System.Data.SqlClient;

namespace AccountingProject.Facade
{
    /// <summary>
    /// Holds no state apart from the two static connections; every member is static, so no instance
    /// is ever needed.
    /// </summary>
    public class C1dtGridBuy_Provider
    {
        /// <summary>
        /// Shared by every OleDb call in this class and built once from Tools.CnnStr, so a later
        /// change to that string does not reach this connection.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        /// <summary>
        /// Same role for the SQL Server path, built once from Tools.CnnStrSql; the methods open and
        /// close it around each command rather than keeping it open.
        /// </summary>
        public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);

        #region Details
        /// <summary>
        /// Copies one OleDb reader row into grd field by field; the reader must already be
        /// positioned on a row by Read() and must expose every named column, or the indexer throws.
        /// </summary>
        public static void C1dtGridBuyDetails(C1dtGridBuy grd, OleDbDataReader dr)
        {
            // Convert.ToInt32 and Convert.ToDecimal throw on DBNull, so a NULL in any numeric
            // column fails the whole mapping; GetC1dtGridBuyByDTID catches that and returns null.
            grd.DTID = Convert.ToInt32(dr["DTID"]);
            grd.PRDCTAMONT = Convert.ToDecimal(dr["PRDCTAMONT"]);
            grd.PRDCTAMONT2 = Convert.ToDecimal(dr["PRDCTAMONT2"]);
            // ToString on a DBNull value yields an empty string, so NULL code and name columns
            // come back as "" rather than null.
            grd.PRDCTCODE = dr["PRDCTCODE"].ToString();
            grd.PRDCTCOUNT = Convert.ToInt32(dr["PRDCTCOUNT"]);
            grd.PRDCTDISC = Convert.ToDecimal(dr["PRDCTDISC"]);
            grd.PRDCTID = Convert.ToInt32(dr["PRDCTID"]);
            grd.PRDCTKDV = Convert.ToDecimal(dr["PRDCTKDV"]);
            grd.PRDCTNAME = dr["PRDCTNAME"].ToString();
            grd.PRDCTTOTALAMONT = Convert.ToDecimal(dr["PRDCTTOTALAMONT"]);
        }

        /// <summary>
        /// Same mapping as C1dtGridBuyDetails for a SqlDataReader; the two must be changed together
        /// when a column is added or renamed.
        /// </summary>
        public static void C1dtGridBuyDetailsSql(C1dtGridBuy grd, SqlDataReader dr)
        {
            grd.DTID = Convert.ToInt32(dr["DTID"]);
            grd.PRDCTAMONT = Convert.ToDecimal(dr["PRDCTAMONT"]);
            grd.PRDCTAMONT2 = Convert.ToDecimal(dr["PRDCTAMONT2"]);
            grd.PRDCTCODE = dr["PRDCTCODE"].ToString();
            grd.PRDCTCOUNT = Convert.ToInt32(dr["PRDCTCOUNT"]);
            grd.PRDCTDISC = Convert.ToDecimal(dr["PRDCTDISC"]);
            grd.PRDCTID = Convert.ToInt32(dr["PRDCTID"]);
            grd.PRDCTKDV = Convert.ToDecimal(dr["PRDCTKDV"]);
            grd.PRDCTNAME = dr["PRDCTNAME"].ToString();
            grd.PRDCTTOTALAMONT = Convert.ToDecimal(dr["PRDCTTOTALAMONT"]);
        }
        #endregion

        #region GetAll
        /// <summary>
        /// Loads the whole table into a new DataTable. There is no try block here, so unlike the
        /// other methods a failure is thrown to the caller instead of being shown in a message box.
        /// </summary>
        public static DataTable GetAllC1dtGridBuy()
        {
            DataTable dtb = new DataTable();
            // Any non-empty SQL Server string wins, so the OleDb string is ignored whenever both
            // are set; every method here uses this same test.
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1dtGridBuy");
                SqlDataAdapter adr = new SqlDataAdapter(cmd);
                // Fill opens the connection itself when it is closed and closes it again
                // afterwards, which is why this method never calls Open or Close.
                adr.Fill(dtb);
            }
            else
            {
                OleDbCommand cmd;
                // A connection string naming Data.mdb selects inline Access SQL; any other OleDb
                // string calls the stored procedure with the same name as the one on the SQL
                // Server path.
                if (!Tools.CnnStr.Contains("Data.mdb"))
                    cmd = Tools.GiveCommand(cnn, "sp_GetAllC1dtGridBuy");
                else
                    cmd = new OleDbCommand("Select * from C1dtGridBuy", cnn);
                OleDbDataAdapter adr = new OleDbDataAdapter(cmd);
                adr.Fill(dtb);
            }
            return dtb;
        }

        /// <summary>
        /// Returns every DTID in the table in reader order. An empty table gives an empty list,
        /// while any error gives null, so callers must tell the two apart.
        /// </summary>
        public static List<int> GetAllC1dtGridBuyDTID()
        {
            List<int> li = new List<int>();
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1dtGridBuyDTID");
                SqlDataReader dr = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        // Reads by ordinal 0 rather than by name, so the procedure or query must
                        // return the id as its first column.
                        int indx = Convert.ToInt32(dr[0]);
                        li.Add(indx);
                    }
                }
                catch (Exception ex)
                {
                    // Replacing the list with null discards the ids already read, so a partly
                    // filled list is never returned.
                    li = null;
                    XtraMessageBox.Show("C1dtGridBuy_Provider - GetAllC1dtGridBuyDTID Error:\n" + ex.Message);
                }
                finally
                {
                    // Runs whether reading succeeded or not, leaving the shared connection closed
                    // for the next method.
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;
                if (!Tools.CnnStr.Contains("Data.mdb"))
                    cmd = Tools.GiveCommand(cnn, "sp_GetAllC1dtGridBuyDTID");
                else
                    cmd = new OleDbCommand("Select DTID from C1dtGridBuy ", cnn);
                OleDbDataReader dr = null;
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        int indx = Convert.ToInt32(dr[0]);
                        li.Add(indx);
                    }
                }
                catch (Exception ex)
                {
                    li = null;
                    XtraMessageBox.Show("C1dtGridBuy_Provider - GetAllC1dtGridBuyDTID Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return li;
        }
        #endregion
        #region Insert
        /// <summary>
        /// Adds one row built from grd and returns true only when the command ran without throwing.
        /// The affected row count is not checked, and grd.DTID is not sent.
        /// </summary>
        public static bool InsertC1dtGridBuy(C1dtGridBuy grd)
        {
            bool ret = false;
            if (Tools.CnnStrSql != "")
            {
                string pamnt = "";
                pamnt = grd.PRDCTAMONT.ToString();
                // decimal.ToString uses the current culture, so under a culture with a comma
                // separator 12.5m becomes "12,5"; swapping the comma gives "12.5". All five amount
                // fields are converted this way and passed as strings.
                pamnt = pamnt.Replace(',', '.');
                string pdisc = "";
                pdisc = grd.PRDCTDISC.ToString();
                pdisc = pdisc.Replace(',', '.');
                string pkdv = "";
                pkdv = grd.PRDCTKDV.ToString();
                pkdv = pkdv.Replace(',', '.');
                string pttlamnt = "";
                pttlamnt = grd.PRDCTTOTALAMONT.ToString();
                pttlamnt = pttlamnt.Replace(',', '.');
                string pamnt2 = "";
                pamnt2 = grd.PRDCTAMONT2.ToString();
                pamnt2 = pamnt2.Replace(',', '.');

                // SqlClient binds parameters by name, so these names must match the ones
                // sp_InsertC1dtGridBuy declares, but their order here does not matter.
                SqlCommand INSERT = Tools.GiveCommandSql(cnnSql, "sp_InsertC1dtGridBuy");
                INSERT.Parameters.AddWithValue("@pcode", grd.PRDCTCODE);
                INSERT.Parameters.AddWithValue("@pname", grd.PRDCTNAME);
                INSERT.Parameters.AddWithValue("@pamnt", pamnt);
                INSERT.Parameters.AddWithValue("@pkdv", pkdv);
                INSERT.Parameters.AddWithValue("@pdisc", pdisc);
                INSERT.Parameters.AddWithValue("@pttlamnt", pttlamnt);
                INSERT.Parameters.AddWithValue("@pamnt2", pamnt2);
                // PRDCTID and PRDCTCOUNT are passed as integers, not strings, so they need no
                // separator handling.
                INSERT.Parameters.AddWithValue("@pid", grd.PRDCTID);
                INSERT.Parameters.AddWithValue("@pcount", grd.PRDCTCOUNT);
                try
                {
                    // Opens only when closed, so a connection that is already open is reused; the
                    // finally block still closes it after this call.
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    INSERT.ExecuteNonQuery();
                    ret = true;
                }
                catch (Exception ex)
                {
                    // The error is shown to the user here and swallowed, so the caller sees only
                    // false.
                    ret = false;
                    XtraMessageBox.Show("C1dtGridBuy_Provider - InsertC1dtGridBuy Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand INSERT;
                // Same procedure call as on the SQL Server path, but through OleDb, which binds
                // parameters by position, so the AddWithValue order below must match the
                // procedure's parameter order.
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    string pamnt = "";
                    pamnt = grd.PRDCTAMONT.ToString();
                    pamnt = pamnt.Replace(',', '.');
                    string pdisc = "";
                    pdisc = grd.PRDCTDISC.ToString();
                    pdisc = pdisc.Replace(',', '.');
                    string pkdv = "";
                    pkdv = grd.PRDCTKDV.ToString();
                    pkdv = pkdv.Replace(',', '.');
                    string pttlamnt = "";
                    pttlamnt = grd.PRDCTTOTALAMONT.ToString();
                    pttlamnt = pttlamnt.Replace(',', '.');
                    string pamnt2 = "";
                    pamnt2 = grd.PRDCTAMONT2.ToString();
                    pamnt2 = pamnt2.Replace(',', '.');

                    INSERT = Tools.GiveCommand(cnn, "sp_InsertC1dtGridBuy");
                    INSERT.Parameters.AddWithValue("@pcode", grd.PRDCTCODE);
                    INSERT.Parameters.AddWithValue("@pname", grd.PRDCTNAME);
                    INSERT.Parameters.AddWithValue("@pamnt", pamnt);
                    INSERT.Parameters.AddWithValue("@pkdv", pkdv);
                    INSERT.Parameters.AddWithValue("@pdisc", pdisc);
                    INSERT.Parameters.AddWithValue("@pttlamnt", pttlamnt);
                    INSERT.Parameters.AddWithValue("@pamnt2", pamnt2);
                    INSERT.Parameters.AddWithValue("@pid", grd.PRDCTID);
                    INSERT.Parameters.AddWithValue("@pcount", grd.PRDCTCOUNT);
                }
                else
                {
                    // The Access branch skips the comma swap: the amounts keep the current
                    // culture's separator and go into the SQL text inside quotes.
                    string pamnt = "";
                    pamnt = grd.PRDCTAMONT.ToString();
                    string pdisc = "";
                    pdisc = grd.PRDCTDISC.ToString();
                    string pkdv = "";
                    pkdv = grd.PRDCTKDV.ToString();
                    string pttlamnt = "";
                    pttlamnt = grd.PRDCTTOTALAMONT.ToString();
                    string pamnt2 = "";
                    pamnt2 = grd.PRDCTAMONT2.ToString();

                    // Counts, ids and amounts are written into the statement text, while code and
                    // name are bound to the two ? markers. The column list and the values list
                    // must stay in step, e.g. PRDCTAMONT takes pamnt and PRDCTCODE takes the first
                    // ?.
                    INSERT = new OleDbCommand("insert into C1dtGridBuy(PRDCTAMONT,PRDCTCODE,PRDCTCOUNT,PRDCTDISC,PRDCTID,PRDCTKDV,PRDCTNAME,PRDCTTOTALAMONT,PRDCTAMONT2) values('" + pamnt + "',?," + grd.PRDCTCOUNT + ",'" + pdisc + "'," + grd.PRDCTID + ",'" + pkdv + "',?,'" + pttlamnt + "','" + pamnt2 + "')", cnn);
                    // OleDb fills ? markers by position, so the code parameter must be added
                    // before the name parameter; a null code or name is sent as DBNull.Value and
                    // stored as NULL.
                    INSERT.Parameters.AddWithValue("@pcode", (object)grd.PRDCTCODE ?? DBNull.Value);
                    INSERT.Parameters.AddWithValue("@pname", (object)grd.PRDCTNAME ?? DBNull.Value);
                }
                try
                {
                    // One try block serves both OleDb variants, so errors from the procedure call
                    // and from the inline insert are reported the same way.
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    INSERT.ExecuteNonQuery();
                    ret = true;
                }
                catch (Exception ex)
                {
                    ret = false;
                    XtraMessageBox.Show("C1dtGridBuy_Provider - InsertC1dtGridBuy Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return ret;
        }
        #endregion
        #region Update
        /// <summary>
        /// Writes every field of grd over the row whose DTID equals grd.DTID and returns true if
        /// the command ran without throwing. A DTID that matches no row still returns true, because
        /// the affected count is ignored.
        /// </summary>
        public static bool UpdateC1dtGridBuy(C1dtGridBuy grd)
        {
            bool ret = false;
            if (Tools.CnnStrSql != "")
            {
                // Same comma-to-dot conversion as in the insert, e.g. a discount of 2,75 under a
                // comma culture is passed as "2.75".
                string pamnt = "";
                pamnt = grd.PRDCTAMONT.ToString();
                pamnt = pamnt.Replace(',', '.');
                string pdisc = "";
                pdisc = grd.PRDCTDISC.ToString();
                pdisc = pdisc.Replace(',', '.');
                string pkdv = "";
                pkdv = grd.PRDCTKDV.ToString();
                pkdv = pkdv.Replace(',', '.');
                string pttlamnt = "";
                pttlamnt = grd.PRDCTTOTALAMONT.ToString();
                pttlamnt = pttlamnt.Replace(',', '.');
                string pamnt2 = "";
                pamnt2 = grd.PRDCTAMONT2.ToString();
                pamnt2 = pamnt2.Replace(',', '.');

                SqlCommand UPDATE = Tools.GiveCommandSql(cnnSql, "sp_UpdateC1dtGridBuy");
                UPDATE.Parameters.AddWithValue("@pcode", grd.PRDCTCODE);
                UPDATE.Parameters.AddWithValue("@pname", grd.PRDCTNAME);
                UPDATE.Parameters.AddWithValue("@pamnt", pamnt);
                UPDATE.Parameters.AddWithValue("@pkdv", pkdv);
                UPDATE.Parameters.AddWithValue("@pdisc", pdisc);
                UPDATE.Parameters.AddWithValue("@pttlamnt", pttlamnt);
                UPDATE.Parameters.AddWithValue("@pamnt2", pamnt2);
                UPDATE.Parameters.AddWithValue("@pid", grd.PRDCTID);
                UPDATE.Parameters.AddWithValue("@pcount", grd.PRDCTCOUNT);
                // @id carries the key of the row to change and is the only parameter that the
                // insert does not send.
                UPDATE.Parameters.AddWithValue("@id", grd.DTID);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    UPDATE.ExecuteNonQuery();
                    ret = true;
                }
                catch (Exception ex)
                {
                    ret = false;
                    XtraMessageBox.Show("C1dtGridBuy_Provider - UpdateC1dtGridBuy Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand UPDATE;
                // As in the insert, OleDb binds the procedure parameters by position, so the order
                // below, ending with @id, must match the procedure's parameter list.
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    string pamnt = "";
                    pamnt = grd.PRDCTAMONT.ToString();
                    pamnt = pamnt.Replace(',', '.');
                    string pdisc = "";
                    pdisc = grd.PRDCTDISC.ToString();
                    pdisc = pdisc.Replace(',', '.');
                    string pkdv = "";
                    pkdv = grd.PRDCTKDV.ToString();
                    pkdv = pkdv.Replace(',', '.');
                    string pttlamnt = "";
                    pttlamnt = grd.PRDCTTOTALAMONT.ToString();
                    pttlamnt = pttlamnt.Replace(',', '.');
                    string pamnt2 = "";
                    pamnt2 = grd.PRDCTAMONT2.ToString();
                    pamnt2 = pamnt2.Replace(',', '.');

                    UPDATE = Tools.GiveCommand(cnn, "sp_UpdateC1dtGridBuy");
                    UPDATE.Parameters.AddWithValue("@pcode", grd.PRDCTCODE);
                    UPDATE.Parameters.AddWithValue("@pname", grd.PRDCTNAME);
                    UPDATE.Parameters.AddWithValue("@pamnt", pamnt);
                    UPDATE.Parameters.AddWithValue("@pkdv", pkdv);
                    UPDATE.Parameters.AddWithValue("@pdisc", pdisc);
                    UPDATE.Parameters.AddWithValue("@pttlamnt", pttlamnt);
                    UPDATE.Parameters.AddWithValue("@pamnt2", pamnt2);
                    UPDATE.Parameters.AddWithValue("@pid", grd.PRDCTID);
                    UPDATE.Parameters.AddWithValue("@pcount", grd.PRDCTCOUNT);
                    UPDATE.Parameters.AddWithValue("@id", grd.DTID);
                }
                else
                {
                    // Amounts keep the culture's own separator here, as in the Access insert.
                    string pamnt = "";
                    pamnt = grd.PRDCTAMONT.ToString();
                    string pdisc = "";
                    pdisc = grd.PRDCTDISC.ToString();
                    string pkdv = "";
                    pkdv = grd.PRDCTKDV.ToString();
                    string pttlamnt = "";
                    pttlamnt = grd.PRDCTTOTALAMONT.ToString();
                    string pamnt2 = "";
                    pamnt2 = grd.PRDCTAMONT2.ToString();

                    // The SET list mixes quoted amount strings, bare integers and two ? markers.
                    // PRDCTCODE=? comes before PRDCTNAME=? in the text, which fixes the order in
                    // which the parameters below must be added. The WHERE clause takes grd.DTID
                    // directly.
                    UPDATE = new OleDbCommand("update C1dtGridBuy set PRDCTAMONT='" + pamnt + "',PRDCTAMONT2='" + pamnt2 + "',PRDCTCODE=?,PRDCTCOUNT=" + grd.PRDCTCOUNT + ",PRDCTDISC='" + pdisc + "',PRDCTID=" + grd.PRDCTID + ",PRDCTKDV='" + pkdv + "',PRDCTNAME=?,PRDCTTOTALAMONT='" + pttlamnt + "' where DTID=" + grd.DTID, cnn);
                    // Code first, then name, matching the ? order above; null values become
                    // DBNull.Value.
                    UPDATE.Parameters.AddWithValue("@pcode", (object)grd.PRDCTCODE ?? DBNull.Value);
                    UPDATE.Parameters.AddWithValue("@pname", (object)grd.PRDCTNAME ?? DBNull.Value);
                }
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    UPDATE.ExecuteNonQuery();
                    ret = true;
                }
                catch (Exception ex)
                {
                    ret = false;
                    XtraMessageBox.Show("C1dtGridBuy_Provider - UpdateC1dtGridBuy Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return ret;
        }
        #endregion
        #region Delete
        /// <summary>
        /// Deletes every row of the table and returns true when the command ran, even if the table
        /// was already empty.
        /// </summary>
        public static bool DeleteAllC1dtGridBuy()
        {
            bool ret = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand DELETE = Tools.GiveCommandSql(cnnSql, "sp_DeleteAllC1dtGridBuy");
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    DELETE.ExecuteNonQuery();
                    ret = true;
                }
                catch (Exception ex)
                {
                    ret = false;
                    XtraMessageBox.Show("C1dtGridBuy_Provider - DeleteAllC1dtGridBuy Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand DELETE;
                // The Access text has no WHERE clause, so every row goes; on the procedure path
                // the scope is left to sp_DeleteAllC1dtGridBuy.
                if (!Tools.CnnStr.Contains("Data.mdb"))
                    DELETE = Tools.GiveCommand(cnn, "sp_DeleteAllC1dtGridBuy");
                else
                    DELETE = new OleDbCommand("delete from C1dtGridBuy ", cnn);
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    DELETE.ExecuteNonQuery();
                    ret = true;
                }
                catch (Exception ex)
                {
                    ret = false;
                    XtraMessageBox.Show("C1dtGridBuy_Provider - DeleteAllC1dtGridBuy Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return ret;
        }

        /// <summary>
        /// Deletes the row with the given DTID; an id with no matching row is not an error and
        /// still returns true.
        /// </summary>
        public static bool DeleteC1dtGridBuy(int dtid)
        {
            bool ret = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand DELETE = Tools.GiveCommandSql(cnnSql, "sp_DeleteC1dtGridBuy");
                DELETE.Parameters.AddWithValue("@id", dtid);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    DELETE.ExecuteNonQuery();
                    ret = true;
                }
                catch (Exception ex)
                {
                    ret = false;
                    XtraMessageBox.Show("C1dtGridBuy_Provider - DeleteC1dtGridBuy Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand DELETE;
                // The procedure path binds dtid as a parameter, while the Access path writes the
                // integer straight into the WHERE clause.
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    DELETE = Tools.GiveCommand(cnn, "sp_DeleteC1dtGridBuy");
                    DELETE.Parameters.AddWithValue("@id", dtid);
                }
                else
                    DELETE = new OleDbCommand("delete from C1dtGridBuy where DTID=" + dtid, cnn);
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    DELETE.ExecuteNonQuery();
                    ret = true;
                }
                catch (Exception ex)
                {
                    ret = false;
                    XtraMessageBox.Show("C1dtGridBuy_Provider - DeleteC1dtGridBuy Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return ret;
        }

        /// <summary>
        /// Takes no arguments. On the Access path it deletes rows whose PRDCTAMONT and PRDCTID are
        /// both 0; on the other paths the stored procedure chooses which rows go.
        /// </summary>
        public static bool DeleteC1dtGridBuyByPIDandPAmount()
        {
            bool ret = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand DELETE = Tools.GiveCommandSql(cnnSql, "sp_DeleteC1dtGridBuyByPIDandPAmount");
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    DELETE.ExecuteNonQuery();
                    ret = true;
                }
                catch (Exception ex)
                {
                    ret = false;
                    XtraMessageBox.Show("C1dtGridBuy_Provider - DeleteC1dtGridBuyByPIDandPAmount Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand DELETE;
                // Both conditions must hold in the Access text, so a row with amount 0 but a
                // nonzero PRDCTID is kept.
                if (!Tools.CnnStr.Contains("Data.mdb"))
                    DELETE = Tools.GiveCommand(cnn, "sp_DeleteC1dtGridBuyByPIDandPAmount");
                else
                    DELETE = new OleDbCommand("delete from C1dtGridBuy where PRDCTAMONT=0 and PRDCTID=0", cnn);
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    DELETE.ExecuteNonQuery();
                    ret = true;
                }
                catch (Exception ex)
                {
                    ret = false;
                    XtraMessageBox.Show("C1dtGridBuy_Provider - DeleteC1dtGridBuyByPIDandPAmount Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return ret;
        }

        /// <summary>
        /// Takes no arguments. On the Access path it removes rows with an empty PRDCTCODE string
        /// and PRDCTID 0; on the other paths the procedure decides.
        /// </summary>
        public static bool DeleteC1dtGridBuyByPIDandPCode()
        {
            bool ret = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand DELETE = Tools.GiveCommandSql(cnnSql, "sp_DeleteC1dtGridBuyByPIDandPCode");
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    DELETE.ExecuteNonQuery();
                    ret = true;
                }
                catch (Exception ex)
                {
                    ret = false;
                    XtraMessageBox.Show("C1dtGridBuy_Provider - DeleteC1dtGridBuyByPIDandPCode Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand DELETE;
                // The Access text matches '' only, so a row whose PRDCTCODE is NULL is not removed
                // by this condition.
                if (!Tools.CnnStr.Contains("Data.mdb"))
                    DELETE = Tools.GiveCommand(cnn, "sp_DeleteC1dtGridBuyByPIDandPCode");
                else
                    DELETE = new OleDbCommand("delete from C1dtGridBuy where PRDCTCODE='' and PRDCTID=0", cnn);
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    DELETE.ExecuteNonQuery();
                    ret = true;
                }
                catch (Exception ex)
                {
                    ret = false;
                    XtraMessageBox.Show("C1dtGridBuy_Provider - DeleteC1dtGridBuyByPIDandPCode Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return ret;
        }
        #endregion
        #region Selects
        /// <summary>
        /// Returns the row with the given DTID as a C1dtGridBuy, or null when no row matches or the
        /// read fails.
        /// </summary>
        public static C1dtGridBuy GetC1dtGridBuyByDTID(int id)
        {
            C1dtGridBuy be = null;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1dtGridBuyByDTID");
                cmd.Parameters.AddWithValue("@id", id);
                SqlDataReader dr = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    dr = cmd.ExecuteReader();
                    // A fresh object is made for each row, so if several rows came back only the
                    // last one would be returned.
                    while (dr.Read())
                    {
                        be = new C1dtGridBuy();
                        C1dtGridBuyDetailsSql(be, dr);
                    }
                }
                catch (Exception ex)
                {
                    // A mapping failure, such as a NULL numeric column, also ends here and makes
                    // the result null.
                    be = null;
                    XtraMessageBox.Show("C1dtGridBuy_Provider - DeleteC1dtGridBuyByPIDandPCode Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;
                // The procedure path passes id as a parameter; the Access path puts it into the
                // WHERE text.
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1dtGridBuyByDTID");
                    cmd.Parameters.AddWithValue("@id", id);
                }
                else
                    cmd = new OleDbCommand("Select * from C1dtGridBuy where DTID=" + id, cnn);
                OleDbDataReader dr = null;
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    dr = cmd.ExecuteReader();
                    // Same loop as in the SQL Server branch, using the OleDb mapper.
                    while (dr.Read())
                    {
                        be = new C1dtGridBuy();
                        C1dtGridBuyDetails(be, dr);
                    }
                }
                catch (Exception ex)
                {
                    be = null;
                    XtraMessageBox.Show("C1dtGridBuy_Provider - DeleteC1dtGridBuyByPIDandPCode Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            // Null means either that no row has this DTID or that an error was already shown to
            // the user; the caller cannot tell which from the return value.
            return be;
        }
        #endregion
    }
}
