/*
 * Reads and writes rows of the C1SalesProductsRelation table, each linking a sale (SlsPrdctSID) to
 * a product (SlsPrdctPID) with a count and money amounts. On every call each method picks one of
 * three backends. A non-empty Tools.CnnStrSql sends the work to SQL Server through stored
 * procedures. Otherwise the OleDb connection is used, with inline SQL text when Tools.CnnStr
 * contains Data.mdb and stored procedures when it does not. All methods share the two static
 * connections, and the two reader helpers turn result rows into C1SalesProductsRelation objects
 * for the list method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AccountingProject.Entity;
using System.Data.OleDb;
using DevExpress.Xpf.Grid;
using DevExpress.XtraEditors;
using System.Windows;
using System.Data;
using System.Data.SqlClient;

namespace AccountingProject.Facade
{
    public class C1SalesProductsRelation_Provider
    {

        /// <summary>
        /// Both connections are built once, when the class is first used, from the connection
        /// strings Tools holds at that moment. Later changes to Tools.CnnStr or Tools.CnnStrSql
        /// change which branch a method takes, but not the string these objects connect with. The
        /// reader and command methods open a connection when it is closed and close it in finally.
        /// The DataTable methods leave opening and closing to DataAdapter.Fill.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);

        #region 1. Helper Method

        /// <summary>
        /// Copies one OleDb result row into spr by column name. The reader must already be on a row
        /// through Read, and every column must be present and non-null, because Convert.ToInt32 and
        /// Convert.ToDecimal throw on DBNull.
        /// </summary>
        static void C1SalesProductsRelationDetails(C1SalesProductsRelation spr, OleDbDataReader dr)
        {
            spr.ID = Convert.ToInt32(dr["ID"]);
            spr.SlsPrdctSID = Convert.ToInt32(dr["SlsPrdctSID"]);
            spr.SlsPrdctPID = Convert.ToInt32(dr["SlsPrdctPID"]);
            spr.SlsPrdctPCount = Convert.ToInt32(dr["SlsPrdctPCount"]);
            spr.PRDCTAMONT = Convert.ToDecimal(dr["PRDCTAMONT"]);
            spr.PRDCTKDV = Convert.ToDecimal(dr["PRDCTKDV"]);
            spr.PRDCTDISC = Convert.ToDecimal(dr["PRDCTDISC"]);
            spr.PRDCTTOTALAMONT = Convert.ToDecimal(dr["PRDCTTOTALAMONT"]);
        }

        /// <summary>
        /// Same column mapping as the OleDb helper, for SqlDataReader rows. The two reader types
        /// are distinct, so a column added to the table has to be mapped in both helpers.
        /// </summary>
        static void C1SalesProductsRelationDetailsSql(C1SalesProductsRelation spr, SqlDataReader dr)
        {
            spr.ID = Convert.ToInt32(dr["ID"]);
            spr.SlsPrdctSID = Convert.ToInt32(dr["SlsPrdctSID"]);
            spr.SlsPrdctPID = Convert.ToInt32(dr["SlsPrdctPID"]);
            spr.SlsPrdctPCount = Convert.ToInt32(dr["SlsPrdctPCount"]);
            spr.PRDCTAMONT = Convert.ToDecimal(dr["PRDCTAMONT"]);
            spr.PRDCTKDV = Convert.ToDecimal(dr["PRDCTKDV"]);
            spr.PRDCTDISC = Convert.ToDecimal(dr["PRDCTDISC"]);
            spr.PRDCTTOTALAMONT = Convert.ToDecimal(dr["PRDCTTOTALAMONT"]);
        }
        #endregion

        #region 3. Insert Method

        /// <summary>
        /// Insert New C1SalesProductsRelation
        /// </summary>
        /// <param name="spr"></param>
        /// <returns>If This Function Succed , will return true</returns>
        public static Boolean InsertC1SalesProductsRelation(C1SalesProductsRelation spr)
        {
            // b stays false unless ExecuteNonQuery returns without throwing, so true means the
            // statement ran, not that a given number of rows was written.
            Boolean b = false;
            if (Tools.CnnStrSql != "")
            {
                // The four decimal amounts are sent as text. ToString uses the current culture,
                // and the comma replacement turns its decimal separator into a dot: 1234,50 under
                // a comma-decimal culture becomes "1234.50". The sale id, product id and count are
                // passed as integers.
                string p_amnt = "";
                p_amnt = spr.PRDCTAMONT.ToString();
                p_amnt = p_amnt.Replace(",", ".");
                string p_kdv = "";
                p_kdv = spr.PRDCTKDV.ToString();
                p_kdv = p_kdv.Replace(",", ".");
                string p_disc = "";
                p_disc = spr.PRDCTDISC.ToString();
                p_disc = p_disc.Replace(",", ".");
                string p_ttlamnt = "";
                p_ttlamnt = spr.PRDCTTOTALAMONT.ToString();
                p_ttlamnt = p_ttlamnt.Replace(",", ".");
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_InsertC1SalesProductsRelation");
                cmd.Parameters.AddWithValue("@pamnt", p_amnt);
                cmd.Parameters.AddWithValue("@pkdv", p_kdv);
                cmd.Parameters.AddWithValue("@pdisc", p_disc);
                cmd.Parameters.AddWithValue("@pttlamnt", p_ttlamnt);
                cmd.Parameters.AddWithValue("@sid", spr.SlsPrdctSID);
                cmd.Parameters.AddWithValue("@pid", spr.SlsPrdctPID);
                cmd.Parameters.AddWithValue("@pcount", spr.SlsPrdctPCount);
                try
                {
                    // Opening only when closed lets a connection that is already open be reused.
                    // The finally block closes it whether the call succeeded or failed.
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    cmd.ExecuteNonQuery();
                    b = true;
                }
                catch (Exception ex)
                {
                    b = false;
                    // A failure is shown to the user in a message box and becomes a false result
                    // instead of an exception reaching the caller.
                    XtraMessageBox.Show("C1SalesProductsRelation_Provider - InsertC1SalesProductsRelation Error:\n" + ex.Message);

                }
                finally
                {
                    cnnSql.Close();
                }

            }
            else
            {
                OleDbCommand cmd;
                // Access file path: the values are concatenated into an INSERT statement. The ids
                // and count go in unquoted, and the amounts go in as quoted strings in
                // current-culture format, without the comma replacement used by the other two
                // branches.
                if (Tools.CnnStr.Contains("Data.mdb"))
                {
                    string p_amnt = "";
                    p_amnt = spr.PRDCTAMONT.ToString();
                    string p_kdv = "";
                    p_kdv = spr.PRDCTKDV.ToString();
                    string p_disc = "";
                    p_disc = spr.PRDCTDISC.ToString();
                    string p_ttlamnt = "";
                    p_ttlamnt = spr.PRDCTTOTALAMONT.ToString();
                    cmd = new OleDbCommand("insert into C1SalesProductsRelation(SlsPrdctSID,SlsPrdctPID,SlsPrdctPCount,PRDCTAMONT,PRDCTKDV,PRDCTDISC,PRDCTTOTALAMONT) values(" + spr.SlsPrdctSID + "," + spr.SlsPrdctPID + "," + spr.SlsPrdctPCount + ",'" + p_amnt + "','" + p_kdv + "','" + p_disc + "','" + p_ttlamnt + "')", cnn);
                }
                else
                {
                    // OleDb stored-procedure path, with the same dot-separator formatting and
                    // parameter names as the SQL Server branch.
                    string p_amnt = "";
                    p_amnt = spr.PRDCTAMONT.ToString();
                    p_amnt = p_amnt.Replace(",", ".");
                    string p_kdv = "";
                    p_kdv = spr.PRDCTKDV.ToString();
                    p_kdv = p_kdv.Replace(",", ".");
                    string p_disc = "";
                    p_disc = spr.PRDCTDISC.ToString();
                    p_disc = p_disc.Replace(",", ".");
                    string p_ttlamnt = "";
                    p_ttlamnt = spr.PRDCTTOTALAMONT.ToString();
                    p_ttlamnt = p_ttlamnt.Replace(",", ".");
                    cmd = Tools.GiveCommand(cnn, "sp_InsertC1SalesProductsRelation");
                    cmd.Parameters.AddWithValue("@pamnt", p_amnt);
                    cmd.Parameters.AddWithValue("@pkdv", p_kdv);
                    cmd.Parameters.AddWithValue("@pdisc", p_disc);
                    cmd.Parameters.AddWithValue("@pttlamnt", p_ttlamnt);
                    cmd.Parameters.AddWithValue("@sid", spr.SlsPrdctSID);
                    cmd.Parameters.AddWithValue("@pid", spr.SlsPrdctPID);
                    cmd.Parameters.AddWithValue("@pcount", spr.SlsPrdctPCount);

                }
                // Whichever OleDb command was built above runs here, under the same open, report
                // and close pattern as the SQL Server branch.
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    cmd.ExecuteNonQuery();
                    b = true;
                }
                catch (Exception ex)
                {
                    b = false;
                    XtraMessageBox.Show("C1SalesProductsRelation_Provider - InsertC1SalesProductsRelation Error:\n" + ex.Message);

                }
                finally
                {
                    cnn.Close();
                }
            }
            return b;
        }

        #endregion

        #region 4. Delete Method

        /// <summary>
        /// Delete C1SalesProductsRelation Record
        /// </summary>
        /// <param name="slsid"> SlsPrdctSID </param>
        /// <returns></returns>
        public static Boolean DeleteC1SalesProductsRelationBySlsPrdctSID(int slsid)
        {
            // Removes every relation row of one sale, matched on SlsPrdctSID, on the configured
            // backend. It returns true when the command ran without error, which includes the case
            // where no row matched.
            Boolean b = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_DeleteC1SalesProductsRelationBySlsPrdctSID");
                cmd.Parameters.AddWithValue("@sid", slsid);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    cmd.ExecuteNonQuery();
                    b = true;
                }
                catch (Exception ex)
                {
                    b = false;
                    XtraMessageBox.Show("C1SalesProductsRelation_Provider - DeleteC1SalesProductsRelationBySlsPrdctSID Error:\n" + ex.Message);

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
                    // The Access path filters on the same column that the stored-procedure
                    // branches receive as @sid.
                    cmd = new OleDbCommand("delete from C1SalesProductsRelation where SlsPrdctSID=" + slsid, cnn);
                }
                else
                {
                    cmd = Tools.GiveCommand(cnn, "sp_DeleteC1SalesProductsRelationBySlsPrdctSID");
                    cmd.Parameters.AddWithValue("@sid", slsid);
                }
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    cmd.ExecuteNonQuery();
                    b = true;
                }
                catch (Exception ex)
                {
                    b = false;
                    XtraMessageBox.Show("C1SalesProductsRelation_Provider - DeleteC1SalesProductsRelationBySlsPrdctSID Error:\n" + ex.Message);

                }
                finally
                {
                    cnn.Close();
                }
            }
            return b;
        }

        #endregion

        #region 5. List Method

        public static List<C1SalesProductsRelation> GetC1SalesProductsRelationBySlsPrdctSID(int recid)
        {
            // The result is an empty list when the sale has no rows and null when the query fails
            // (after a message box). Callers must check for null before iterating.
            List<C1SalesProductsRelation> sprc = new List<C1SalesProductsRelation>();
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1SalesProductsRelationBySlsPrdctSID");
                cmd.Parameters.AddWithValue("@sid", recid);
                SqlDataReader dr = null;
                C1SalesProductsRelation spr = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    dr = cmd.ExecuteReader();
                    // Each row gets a new object, so no two list entries share an instance.
                    while (dr.Read())
                    {
                        spr = new C1SalesProductsRelation();
                        C1SalesProductsRelationDetailsSql(spr, dr);
                        sprc.Add(spr);
                    }
                }
                catch (Exception ex)
                {
                    // The rows read before the error are discarded along with the list.
                    sprc = null;
                    XtraMessageBox.Show("C1SalesProductsRelation_Provider - GetC1SalesProductsRelationBySlsPrdctSID Error:\n" + ex.Message);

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
                    cmd = new OleDbCommand("Select * from C1SalesProductsRelation where SlsPrdctSID=" + recid, cnn);
                }
                else
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1SalesProductsRelationBySlsPrdctSID");
                    cmd.Parameters.AddWithValue("@sid", recid);
                }
                OleDbDataReader dr = null;
                C1SalesProductsRelation spr = null;
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        spr = new C1SalesProductsRelation();
                        C1SalesProductsRelationDetails(spr, dr);
                        sprc.Add(spr);
                    }
                }
                catch (Exception ex)
                {
                    sprc = null;
                    XtraMessageBox.Show("C1SalesProductsRelation_Provider - GetC1SalesProductsRelationBySlsPrdctSID Error:\n" + ex.Message);

                }
                finally
                {
                    cnn.Close();
                }
            }
            return sprc;
        }

        #endregion

        #region 7. Others

        /// <summary>
        /// Returns the number of product units sold under one sale. The Access query sums
        /// SlsPrdctPCount, so rows with counts 2 and 3 give 5. Errors are swallowed and yield 0
        /// with no message shown.
        /// </summary>
        public static int GetC1SalesProductsRelationProductCountBySlsPrdctSID(int recid)
        {
            int count = 0;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1SalesProductsRelationProductCountBySlsPrdctSID");
                cmd.Parameters.AddWithValue("@sid", recid);
                SqlDataReader dr = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    dr = cmd.ExecuteReader();
                    // If several rows come back, the pcount of the last one is kept. The inline
                    // SUM query returns a single row.
                    while (dr.Read())
                    {
                        count = Convert.ToInt32(dr["pcount"]);
                    }
                }
                catch
                {
                    // Any failure, including a missing pcount column, reads as a count of 0.
                    count = 0;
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
                    cmd = new OleDbCommand("Select sum(SlsPrdctPCount) as pcount from C1SalesProductsRelation where SlsPrdctSID=" + recid, cnn);
                }
                else
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1SalesProductsRelationProductCountBySlsPrdctSID");
                    cmd.Parameters.AddWithValue("@sid", recid);
                }
                OleDbDataReader dr = null;
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    dr = cmd.ExecuteReader();
                    // When no row of the sale exists, the Access SUM returns NULL and
                    // Convert.ToInt32 throws on DBNull. The catch below then makes the result 0,
                    // the same value a real error gives.
                    while (dr.Read())
                    {
                        count = Convert.ToInt32(dr["pcount"]);
                    }
                }
                catch
                {
                    count = 0;
                }
                finally
                {
                    cnn.Close();
                }
            }
            return count;
        }

        /// <summary>
        /// Fills a DataTable with the sale's relation rows for direct binding. There is no
        /// try/catch, so exceptions from Fill reach the caller. Fill opens the shared connection
        /// itself when it finds it closed and closes it again afterwards.
        /// </summary>
        public static DataTable GetC1SalesProductsRelationBySlsPrdctSIDDataTable(int slsid)
        {
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1SalesProductsRelationBySlsPrdctSIDDataTable");
                cmd.Parameters.AddWithValue("@sid", slsid);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
            }
            else
            {
                OleDbCommand cmd;
                if (Tools.CnnStr.Contains("Data.mdb"))
                {
                    // spr is only a table alias here. The columns returned are all of the table's
                    // columns, as with the list method's Access query.
                    cmd = new OleDbCommand("Select * from C1SalesProductsRelation spr  where SlsPrdctSID=" + slsid, cnn);
                }
                else
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1SalesProductsRelationBySlsPrdctSIDDataTable");
                    cmd.Parameters.AddWithValue("@sid", slsid);
                }
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(dt);
            }
            return dt;
        }

        /// <summary>
        /// Returns true when at least one relation row has SlsPrdctPID equal to pid. Unlike the
        /// other methods, it uses inline SQL on SQL Server too. It does not check for Data.mdb, so
        /// the OleDb branch runs the same text whatever file or provider Tools.CnnStr names.
        /// Exceptions from Fill are not caught.
        /// </summary>
        public static Boolean ControlSlsPrdctPIDC1SalesProductsRelation(int pid)
        {
            Boolean b = false;
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                dt = new DataTable();
                SqlCommand cmd = new SqlCommand("Select * from C1SalesProductsRelation  where SlsPrdctPID=" + pid, cnnSql);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
                if (dt != null)
                {
                    // One matching row is enough for true. The row contents are never read.
                    if (dt.Rows.Count > 0)
                    {
                        b = true;
                    }
                }
            }
            else
            {
                dt = new DataTable();
                OleDbCommand cmd = new OleDbCommand("Select * from C1SalesProductsRelation  where SlsPrdctPID=" + pid, cnn);
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(dt);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        b = true;
                    }
                }
            }
            return b;
        }


        /// <summary>
        /// Returns one row per line of the sale, holding its SlsPrdctPCount and the matching
        /// product's PrdctGainAmount. Like the other DataTable methods, it lets exceptions from
        /// Fill propagate to the caller.
        /// </summary>
        public static DataTable GetC1SalesProductsRelationBySlsPrdctSIDReportMenu3(int slsid)
        {
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1SalesProductsRelationBySlsPrdctSIDReportMenu3");
                cmd.Parameters.AddWithValue("@sid", slsid);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
            }
            else
            {
                OleDbCommand cmd;
                if (Tools.CnnStr.Contains("Data.mdb"))
                {
                    // The inner join on C1Products.ID = SlsPrdctPID leaves out any relation row
                    // whose product id has no row in C1Products. A sale with three lines, one
                    // pointing at a missing product, gives two rows here.
                    cmd = new OleDbCommand("Select spr.SlsPrdctPCount,prdct.PrdctGainAmount from C1SalesProductsRelation spr inner join C1Products prdct on prdct.ID=spr.SlsPrdctPID  where SlsPrdctSID=" + slsid, cnn);
                }
                else
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1SalesProductsRelationBySlsPrdctSIDReportMenu3");
                    cmd.Parameters.AddWithValue("@sid", slsid);
                }
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(dt);
            }
            return dt;
        }

        #endregion





    }
}
