/*
 * Writes, deletes and reads rows of the C1BuyingProductsRelation table, each holding BygPrdctSID,
 * BygPrdctPID, a count and four decimal amounts. Every public method first checks Tools.CnnStrSql:
 * when it is non-empty the work goes to SQL Server through cnnSql, otherwise to OleDb through cnn.
 * On the OleDb side, a connection string containing "Data.mdb" gets inline parameterised SQL,
 * while any other string calls the same stored procedure names as SQL Server. The two static
 * connections are shared by all methods and left closed after each call. Insert, delete and list
 * reads catch errors, show them in a message box and report them through false or null, while the
 * DataTable and check methods let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using DevExpress.XtraEditors;
using AccountingProject.Entity;

namespace AccountingProject.Facade
{
    public class C1BuyingProductsRelation_Provider
    {
       /// <summary>
       /// Shared by every method here. Each method opens it only when it is closed and closes it
       /// again in a finally block, so it is closed between calls.
       /// </summary>
       public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);

        /// <summary>
        /// Copies the reader's current row into bpr by column name, so the result set must contain
        /// all eight columns. A DBNull in any of them makes Convert throw InvalidCastException,
        /// which the calling read method catches, returning null for the whole list.
        /// </summary>
        static void C1BuyingProductsRelationDetails(C1BuyingProductsRelation bpr, OleDbDataReader dr)
        {
            bpr.ID = System.Convert.ToInt32(dr["ID"]);
            bpr.BygPrdctSID = System.Convert.ToInt32(dr["BygPrdctSID"]);
            bpr.BygPrdctPID = System.Convert.ToInt32(dr["BygPrdctPID"]);
            bpr.BygPrdctPCount = System.Convert.ToInt32(dr["BygPrdctPCount"]);
            bpr.PRDCTAMONT = System.Convert.ToDecimal(dr["PRDCTAMONT"]);
            bpr.PRDCTKDV = System.Convert.ToDecimal(dr["PRDCTKDV"]);
            bpr.PRDCTDISC = System.Convert.ToDecimal(dr["PRDCTDISC"]);
            bpr.PRDCTTOTALAMONT = System.Convert.ToDecimal(dr["PRDCTTOTALAMONT"]);
        }

        /// <summary>
        /// Same column mapping as the OleDb version, for SqlDataReader. Change both together when a
        /// column is added or renamed.
        /// </summary>
        static void C1BuyingProductsRelationDetailsSql(C1BuyingProductsRelation bpr, SqlDataReader dr)
        {
            bpr.ID = System.Convert.ToInt32(dr["ID"]);
            bpr.BygPrdctSID = System.Convert.ToInt32(dr["BygPrdctSID"]);
            bpr.BygPrdctPID = System.Convert.ToInt32(dr["BygPrdctPID"]);
            bpr.BygPrdctPCount = System.Convert.ToInt32(dr["BygPrdctPCount"]);
            bpr.PRDCTAMONT = System.Convert.ToDecimal(dr["PRDCTAMONT"]);
            bpr.PRDCTKDV = System.Convert.ToDecimal(dr["PRDCTKDV"]);
            bpr.PRDCTDISC = System.Convert.ToDecimal(dr["PRDCTDISC"]);
            bpr.PRDCTTOTALAMONT = System.Convert.ToDecimal(dr["PRDCTTOTALAMONT"]);
        }

        /// <summary>
        /// Returns true only when the insert command ran without an exception. Any failure is shown
        /// to the user and comes back as false.
        /// </summary>
        public static bool InsertC1BuyingProductsRelation(C1BuyingProductsRelation bpr)
        {
            bool bl = false;

            if (Tools.CnnStrSql != "")
            {
                string amnt = "";
                // The decimals are sent as strings. ToString follows the current culture, so with
                // a comma decimal separator 12.5m gives "12,5", and the Replace turns it into
                // "12.5". The stored procedure receives dot-separated text in any culture.
                amnt = bpr.PRDCTAMONT.ToString();
                amnt = amnt.Replace(",", ".");

                string kdv = "";
                kdv = bpr.PRDCTKDV.ToString();
                kdv = kdv.Replace(",", ".");

                string disc = "";
                disc = bpr.PRDCTDISC.ToString();
                disc = disc.Replace(",", ".");

                string ttlamnt = "";
                ttlamnt = bpr.PRDCTTOTALAMONT.ToString();
                ttlamnt = ttlamnt.Replace(",", ".");



                // The parameter order here differs from the Access insert below. That order
                // matters only for positional binding, not for these named parameters.
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_InsertC1BuyingProductsRelation");
                cmd.Parameters.AddWithValue("@pamnt", (object)amnt);
                cmd.Parameters.AddWithValue("@pkdv",  (object)kdv);
                cmd.Parameters.AddWithValue("@pdisc", (object)disc);
                cmd.Parameters.AddWithValue("@pttlamnt", (object)ttlamnt);
                cmd.Parameters.AddWithValue("@sid",(object)bpr.BygPrdctSID);
                cmd.Parameters.AddWithValue("@pid",(object)bpr.BygPrdctPID);
                cmd.Parameters.AddWithValue("@pcount",(object)bpr.BygPrdctPCount);

                try
                {
                    // The connection is static and shared, so it is opened only when closed. A
                    // second Open on an already open connection would throw.
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    cmd.ExecuteNonQuery();
                    bl = true;
                }
                catch (Exception ex)
                {
                    // The exception is swallowed after the message box, so the caller sees only
                    // the false result.
                    bl = false;
                    XtraMessageBox.Show("C1BuyingProductsRelation_Provider - InsertC1BuyingProductsRelation Error:\n" + ex.Message);

                }
                finally
                {
                    // Runs on success and on failure, so the shared connection never stays open
                    // after this method.
                    cnnSql.Close();
                }

            }
            else
            {
                OleDbCommand cmd;

                // This choice between stored procedures and inline SQL decides how the command
                // text and parameters are built on the OleDb side.
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    string amnt = "";
                    amnt = bpr.PRDCTAMONT.ToString();
                    amnt = amnt.Replace(",", ".");

                    string kdv = "";
                    kdv = bpr.PRDCTKDV.ToString();
                    kdv = kdv.Replace(",", ".");

                    string disc = "";
                    disc = bpr.PRDCTDISC.ToString();
                    disc = disc.Replace(",", ".");

                    string ttlamnt = "";
                    ttlamnt = bpr.PRDCTTOTALAMONT.ToString();
                    ttlamnt = ttlamnt.Replace(",", ".");

                    // Same dot-separated strings and named parameters as the SQL Server branch,
                    // sent as a stored procedure call over OleDb.
                    cmd = Tools.GiveCommand(cnn, "sp_InsertC1BuyingProductsRelation");
                    cmd.Parameters.AddWithValue("@pamnt", (object)amnt);
                    cmd.Parameters.AddWithValue("@pkdv", (object)kdv);
                    cmd.Parameters.AddWithValue("@pdisc", (object)disc);
                    cmd.Parameters.AddWithValue("@pttlamnt", (object)ttlamnt);
                    cmd.Parameters.AddWithValue("@sid",(object)bpr.BygPrdctSID);
                    cmd.Parameters.AddWithValue("@pid",(object)bpr.BygPrdctPID);
                    cmd.Parameters.AddWithValue("@pcount",(object)bpr.BygPrdctPCount);
                }
                else
                {
                    // For the Data.mdb path the amounts keep the current culture's separator with
                    // no comma replacement. For example, "12,5" stays as it is in a comma culture.
                    string amnt = "";
                    amnt = bpr.PRDCTAMONT.ToString();

                    string kdv = "";
                    kdv = bpr.PRDCTKDV.ToString();

                    string disc = "";
                    disc = bpr.PRDCTDISC.ToString();

                    string ttlamnt = "";
                    ttlamnt = bpr.PRDCTTOTALAMONT.ToString();

                    // OleDb binds "?" placeholders by position, not by name. The AddWithValue
                    // calls below must therefore follow the column list exactly: sid, pid, pcount,
                    // amnt, kdv, disc, ttlamnt. Reordering them would store values in the wrong
                    // columns.
                    cmd = new OleDbCommand("insert into C1BuyingProductsRelation(BygPrdctSID,BygPrdctPID,BygPrdctPCount,PRDCTAMONT,PRDCTKDV,PRDCTDISC,PRDCTTOTALAMONT) values(?,?,?,?,?,?,?)", cnn);
                    cmd.Parameters.AddWithValue("@sid", (object)bpr.BygPrdctSID);
                    cmd.Parameters.AddWithValue("@pid", (object)bpr.BygPrdctPID);
                    cmd.Parameters.AddWithValue("@pcount", (object)bpr.BygPrdctPCount);
                    cmd.Parameters.AddWithValue("@pamnt", (object)amnt);
                    cmd.Parameters.AddWithValue("@pkdv", (object)kdv);
                    cmd.Parameters.AddWithValue("@pdisc", (object)disc);
                    cmd.Parameters.AddWithValue("@pttlamnt", (object)ttlamnt);
                }

                try
                {
                    // Same open-if-closed rule on the shared OleDb connection as in the SQL Server
                    // branch.
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }

                    cmd.ExecuteNonQuery();

                    bl = true;
                }
                catch (Exception ex)
                {
                    bl = false;
                    XtraMessageBox.Show("C1BuyingProductsRelation_Provider - InsertC1BuyingProductsRelation Error:\n" + ex.Message);

                }
                finally
                {
                    cnn.Close();
                }

            }

            return bl;

        }


        /// <summary>
        /// Deletes every row whose BygPrdctSID equals slsid. The affected-row count from
        /// ExecuteNonQuery is ignored, so true also comes back when nothing matched. False means an
        /// exception occurred.
        /// </summary>
        public static bool DeleteC1BuyingProductsRelationByBygPrdctSID(int slsid)
        {
            bool bl = false;

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_DeleteC1BuyingProductsRelationByBygPrdctSID");
                cmd.Parameters.AddWithValue("@sid", (object)slsid);


                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    cmd.ExecuteNonQuery();
                    bl = true;
                }
                catch (Exception ex)
                {
                    bl = false;
                    XtraMessageBox.Show("C1BuyingProductsRelation_Provider - InsertC1BuyingProductsRelation Error:\n" + ex.Message);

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
                    cmd = Tools.GiveCommand(cnn, "sp_DeleteC1BuyingProductsRelationByBygPrdctSID");
                // One named parameter carries the ID to the stored procedure.
                cmd.Parameters.AddWithValue("@sid", (object)slsid);

                }
                else
                {
                    // A single positional placeholder, bound to the one parameter added next.
                    cmd = new OleDbCommand("delete from C1BuyingProductsRelation where BygPrdctSID=?", cnn);
                    cmd.Parameters.AddWithValue("@sid", (object)slsid);
                }

                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }

                    cmd.ExecuteNonQuery();

                    bl = true;
                }
                catch (Exception ex)
                {
                    bl = false;
                    XtraMessageBox.Show("C1BuyingProductsRelation_Provider - InsertC1BuyingProductsRelation Error:\n" + ex.Message);

                }
                finally
                {
                    cnn.Close();
                }

            }

            return bl;

        }

        /// <summary>
        /// Reads every row for one BygPrdctSID into new entity objects. The result is an empty list
        /// when nothing matches and null when any error occurs, including a DBNull column. Callers
        /// must check for null before iterating.
        /// </summary>
        public static List<C1BuyingProductsRelation> GetC1BuyingProductsRelationByBygPrdctSID(int recid)
        {
            List<C1BuyingProductsRelation> lctpr = new List<C1BuyingProductsRelation>();


            if (Tools.CnnStrSql != "")
            {

                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1BuyingProductsRelationByBygPrdctSID");
                 cmd.Parameters.AddWithValue("@sid", (object)recid);


                SqlDataReader dr = null;
                C1BuyingProductsRelation bpr = null;

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }

                    dr = cmd.ExecuteReader();

                    // A fresh entity per row keeps each list item independent. Reusing one
                    // instance would leave every entry pointing at the last row.
                    while (dr.Read())
                    {
                        bpr = new C1BuyingProductsRelation();

                        C1BuyingProductsRelationDetailsSql(bpr, dr);

                        lctpr.Add(bpr);
                    }
                }
                catch (Exception ex)
                {
                    // Any rows read before the failure are discarded, so a partial list is never
                    // returned.
                    lctpr = null;
                    XtraMessageBox.Show("C1BuyingProductsRelation_Provider - InsertC1BuyingProductsRelation Error:\n" + ex.Message);

                }
                finally
                {
                    // The reader is not closed separately. Closing the shared connection here ends
                    // it before the next call reuses cnnSql.
                    cnnSql.Close();
                }

            }
            else
            {
                OleDbCommand cmd;

                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1BuyingProductsRelationByBygPrdctSID");
                     cmd.Parameters.AddWithValue("@sid", (object)recid);
                }
                else
                {
                    // Selects all columns, which the OleDb mapping method needs by name.
                    cmd = new OleDbCommand("Select * from C1BuyingProductsRelation where BygPrdctSID=?", cnn);
                    cmd.Parameters.AddWithValue("@sid", (object)recid);
                }

                OleDbDataReader dr = null;
                C1BuyingProductsRelation bpr = null;

                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }

                    dr = cmd.ExecuteReader();

                    while (dr.Read())
                    {
                        bpr = new C1BuyingProductsRelation();

                        C1BuyingProductsRelationDetails(bpr, dr);

                        lctpr.Add(bpr);
                    }
                }
                catch (Exception ex)
                {
                    lctpr = null;
                    XtraMessageBox.Show("C1BuyingProductsRelation_Provider - InsertC1BuyingProductsRelation Error:\n" + ex.Message);

                }
                finally
                {
                    cnn.Close();
                }

            }


            return lctpr;


        }

        /// <summary>
        /// Returns the rows for one BygPrdctSID as a DataTable, empty when none match. There is no
        /// try/catch, so connection or query errors reach the caller instead of a message box.
        /// </summary>
        public static DataTable GetC1BuyingProductsRelationByBygPrdctSIDDataTable(int slsid)
        {
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1BuyingProductsRelationByBygPrdctSIDDataTable");
                cmd.Parameters.AddWithValue("@sid", (object)slsid);
                

                SqlDataAdapter adp = new SqlDataAdapter(cmd);

                // DataAdapter.Fill opens a closed connection itself and closes it again
                // afterwards, so no explicit Open or Close is needed here.
                adp.Fill(dt);
            }
            else
            {
                OleDbCommand cmd;

                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1BuyingProductsRelationByBygPrdctSIDDataTable");
                     cmd.Parameters.AddWithValue("@sid", (object)slsid);
                }
                else
                {
                    cmd = new OleDbCommand("Select * from C1BuyingProductsRelation spr  where BygPrdctSID=?", cnn);
                    cmd.Parameters.AddWithValue("@sid", (object)slsid);
                }

                // Same Fill behaviour on the shared OleDb connection, whichever command was built
                // above.
                OleDbDataAdapter adp = new OleDbDataAdapter(cmd);

                adp.Fill(dt);

            }

            return dt;

        }

        /// <summary>
        /// Returns true when at least one row references pid in BygPrdctPID. Both branches use
        /// inline SQL regardless of "Data.mdb", so no stored procedure is needed. Errors are not
        /// caught and propagate to the caller.
        /// </summary>
        public static bool ControlBygPrdctPIDC1BuyingProductsRelation(int pid)
        {
            bool bl = false;

            if (Tools.CnnStrSql != "")
            {
               
                DataTable dt = new DataTable();
                // The SQL Server text binds @pid by name, while the OleDb text below uses a
                // positional "?" for the same value.
                SqlCommand cmd = new SqlCommand("Select * from C1BuyingProductsRelation  where BygPrdctPID=@pid", cnnSql);
                cmd.Parameters.AddWithValue("@pid", (object)pid);

              
                SqlDataAdapter adp = new SqlDataAdapter(cmd);

                adp.Fill(dt);

                if (dt != null)
                {
                    // Only the row count is used. For example, three matching rows and one
                    // matching row both give true.
                    if (dt.Rows.Count > 0)
                    {
                        bl = true;
                    }
                }
            }
            else
            {
                DataTable dt = new DataTable();
                OleDbCommand cmd = new OleDbCommand("Select * from C1BuyingProductsRelation  where BygPrdctPID=?", cnn);
                cmd.Parameters.AddWithValue("@pid", (object)pid);

               

                OleDbDataAdapter adp = new OleDbDataAdapter(cmd);

                adp.Fill(dt);

                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        bl = true;
                    }
                }

            }

            return bl;

        }
    }
}
