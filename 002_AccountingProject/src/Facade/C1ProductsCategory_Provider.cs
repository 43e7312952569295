/*
 * Reads and writes rows of the C1ProductsCategory table, each holding an ID, a parent ID in
 * PrdctCtgUpperID, a name and a detail text. Every public method first tests Tools.CnnStrSql: when
 * it is non-empty the SQL Server branch runs on cnnSql, otherwise the OLE DB branch runs on cnn.
 * Within OLE DB, a connection string containing "Data.mdb" selects inline SQL text, and any other
 * selects a named procedure from Tools.GiveCommand. The two mapper methods turn the reader's
 * current row into a C1ProductsCategory for the lookup methods. Most methods show errors in an
 * XtraMessageBox and return false or null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using DevExpress.XtraEditors;
using System.Data.OleDb;
using System.Data.SqlClient;
using AccountingProject.Entity;


namespace AccountingProject.Facade
{
    /// <summary>
    /// All members are static, so callers use the class without an instance, and every method
    /// shares the two connection objects declared below.
    /// </summary>
    public class C1ProductsCategory_Provider
    {


        #region Connection


        /// <summary>
        /// Both connection strings are read once, when the class's static fields are initialized.
        /// The branch tests in each method re-read Tools.CnnStrSql on every call, but these objects
        /// keep the strings they were built with.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        /// <summary>
        /// Used only by the branches taken when Tools.CnnStrSql is non-empty at call time; cnn
        /// serves every other branch.
        /// </summary>
        public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);


        #endregion Connection



        #region Entity Class Methods

        /// <summary>
        /// Copies the four columns of the reader's current row into prdctcat, so the caller must
        /// already have called Read and got true. Convert.ToInt32 throws on a database null in ID
        /// or PrdctCtgUpperID, while ToString on a null text column gives an empty string. The
        /// column names must match whatever the query or procedure returns.
        /// </summary>
        public static void C1ProductsCategoryDetails(C1ProductsCategory prdctcat, OleDbDataReader dr)
        {
            prdctcat.ID = Convert.ToInt32(dr["ID"]);
            prdctcat.PrdctCtgUpperID = Convert.ToInt32(dr["PrdctCtgUpperID"]);
            prdctcat.PrdctCtgName = dr["PrdctCtgName"].ToString();
            prdctcat.PrdctCtgDetail = dr["PrdctCtgDetail"].ToString();
        }

        /// <summary>
        /// Same mapping as the OLE DB version but for SqlDataReader; the two are separate because
        /// the reader types differ, so a new column has to be added to both.
        /// </summary>
        public static void C1ProductsCategoryDetailsSql(C1ProductsCategory prdctcat, SqlDataReader dr)
        {
            prdctcat.ID = Convert.ToInt32(dr["ID"]);
            prdctcat.PrdctCtgUpperID = Convert.ToInt32(dr["PrdctCtgUpperID"]);
            prdctcat.PrdctCtgName = dr["PrdctCtgName"].ToString();
            prdctcat.PrdctCtgDetail = dr["PrdctCtgDetail"].ToString();
        }

        #endregion Entity Class Methods

        #region C1ProductsCategory

        /// <summary>
        /// Adds one row with parent ID, name and detail. ID is not sent, so the table itself must
        /// supply it. Returns true when the command ran without an exception, and false after the
        /// error has been shown.
        /// </summary>
        public static bool InsertC1ProductsCategory(C1ProductsCategory prdctcat)
        {
            bool val = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("insert into C1ProductsCategory(PrdctCtgUpperID,PrdctCtgName,PrdctCtgDetail) values(@upid,@name,@detail)", cnnSql);
                cmd.Parameters.AddWithValue("@upid", prdctcat.PrdctCtgUpperID);
                // A null name or detail is stored as an empty string rather than passed as a null
                // parameter value.
                cmd.Parameters.AddWithValue("@name", prdctcat.PrdctCtgName ?? "");
                cmd.Parameters.AddWithValue("@detail", prdctcat.PrdctCtgDetail ?? "");
                try
                {
                    // The connection is static and shared, so it is opened only when closed;
                    // calling Open on an already open connection throws.
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    val = true;
                }
                catch (Exception ex)
                {
                    val = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1ProductsCategory_Provider - InsertC1ProductsCategory Error:\n" + ex.Message.ToString());
                }
                finally
                {
                    // Runs on success and on failure alike, so the shared connection is closed
                    // again before the next method checks its state.
                    cnnSql.Close();
                }
            }
            else
            {
                // OLE DB binds ? placeholders by position, not by the names given to AddWithValue,
                // so the three parameters below must stay in the order parent ID, name, detail.
                OleDbCommand cmd = new OleDbCommand("insert into C1ProductsCategory(PrdctCtgUpperID,PrdctCtgName,PrdctCtgDetail) values(?,?,?)", cnn);
                cmd.Parameters.AddWithValue("@upid", prdctcat.PrdctCtgUpperID);
                cmd.Parameters.AddWithValue("@name", prdctcat.PrdctCtgName ?? "");
                cmd.Parameters.AddWithValue("@detail", prdctcat.PrdctCtgDetail ?? "");
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    cmd.ExecuteNonQuery();
                    val = true;
                }
                catch (Exception ex)
                {
                    val = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1ProductsCategory_Provider - InsertC1ProductsCategory Error:\n" + ex.Message.ToString());
                }
                finally
                {
                    cnn.Close();
                }
            }

            return val;
        }

        /// <summary>
        /// Rewrites only the name and detail of the row whose ID matches; PrdctCtgUpperID keeps its
        /// stored value, so moving a category to another parent is not done here. True means only
        /// that no exception occurred: an ID with no matching row still returns true.
        /// </summary>
        public static bool UpdateC1ProductsCategory(C1ProductsCategory prdctcat)
        {
            bool val = false;
            if (Tools.CnnStrSql != "")
            {
                // The integer ID is appended to the command text, so an ID of 7 gives "... where
                // ID=7".
                SqlCommand cmd = new SqlCommand("Update C1ProductsCategory set PrdctCtgName=@name,PrdctCtgDetail=@detail where ID=" + prdctcat.ID, cnnSql);
                cmd.Parameters.AddWithValue("@name", prdctcat.PrdctCtgName ?? "");
                cmd.Parameters.AddWithValue("@detail", prdctcat.PrdctCtgDetail ?? "");
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    val = true;
                }
                catch (Exception ex)
                {
                    val = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1ProductsCategory_Provider - UpdateC1ProductsCategory Error:\n" + ex.Message.ToString());
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                // The placeholders are positional, with name first and detail second, which is the
                // order of the two Add calls that follow.
                OleDbCommand cmd = new OleDbCommand("Update C1ProductsCategory set PrdctCtgName=?,PrdctCtgDetail=? where ID=" + prdctcat.ID, cnn);
                cmd.Parameters.AddWithValue("@name", prdctcat.PrdctCtgName ?? "");
                cmd.Parameters.AddWithValue("@detail", prdctcat.PrdctCtgDetail ?? "");
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    cmd.ExecuteNonQuery();
                    val = true;
                }
                catch (Exception ex)
                {
                    val = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1ProductsCategory_Provider - UpdateC1ProductsCategory Error:\n" + ex.Message.ToString());
                }
                finally
                {
                    cnn.Close();
                }
            }
            
        return val;
        }

        /// <summary>
        /// Removes the row with the given ID. The affected-row count from ExecuteNonQuery is
        /// ignored, so deleting an ID that does not exist still returns true. Rows whose
        /// PrdctCtgUpperID points at this ID are not touched by this method.
        /// </summary>
        public static bool DeleteC1ProductsCategory(int id)
        {
            bool val = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("Delete from C1ProductsCategory where ID=" + id, cnnSql);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    val = true;
                }
                catch (Exception ex)
                {
                    val = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1ProductsCategory_Provider - DeleteC1ProductsCategory Error:\n" + ex.Message.ToString());
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd = new OleDbCommand("Delete from C1ProductsCategory where ID=" + id, cnn);
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    cmd.ExecuteNonQuery();
                    val = true;
                }
                catch (Exception ex)
                {
                    val = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1ProductsCategory_Provider - DeleteC1ProductsCategory Error:\n" + ex.Message.ToString());
                }
                finally
                {
                    cnn.Close();
                }
            }

            return val;
        }

        /// <summary>
        /// Returns every row as a DataTable, for example for grid binding. There is no try/catch
        /// here, so unlike the other methods a failure reaches the caller as an exception. The
        /// connection is not opened by hand because DataAdapter.Fill opens a closed connection
        /// itself and closes it again when done.
        /// </summary>
        public static DataTable GetAllC1ProductsCategory()
        {
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1ProductsCategory");
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
            }
            else
            {
                OleDbCommand cmd;
                // A connection string naming Data.mdb gets plain SQL text; any other OLE DB source
                // is given the named procedure through Tools.GiveCommand.
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetAllC1ProductsCategory");
                }
                else
                    cmd = new OleDbCommand("Select * from C1ProductsCategory", cnn);

                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(dt);
            }

            return dt;
        }

        /// <summary>
        /// Builds one display string per row in the form "Name - ID", so a category named Paint
        /// with ID 12 becomes "Paint - 12". The ID can be recovered only from the text after the
        /// last " - ". Both branches use inline SQL rather than a procedure.
        /// </summary>
        public static List<string> GetAllC1ProductsCategoryList()
        {
            List<string> ctglist = new List<string>();

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("Select * from C1ProductsCategory", cnnSql);
                SqlDataReader dr = null;
                C1ProductsCategory prdctcat = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        prdctcat = new C1ProductsCategory();
                        C1ProductsCategoryDetailsSql(prdctcat, dr);
                        ctglist.Add(prdctcat.PrdctCtgName + " - " + prdctcat.ID);
                    }
                }
                catch (Exception ex)
                {
                    // On error the method returns null rather than a partly filled list, so
                    // callers have to handle null as well as an empty list.
                    ctglist = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1ProductsCategory_Provider - GetAllC1ProductsCategoryList Error:\n" + ex.Message.ToString());
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd = new OleDbCommand("Select * from C1ProductsCategory", cnn);
                OleDbDataReader dr = null;
                C1ProductsCategory prdctcat = null;
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        prdctcat = new C1ProductsCategory();
                        C1ProductsCategoryDetails(prdctcat, dr);
                        ctglist.Add(prdctcat.PrdctCtgName + " - " + prdctcat.ID);
                    }
                }
                catch (Exception ex)
                {
                    ctglist = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1ProductsCategory_Provider - GetAllC1ProductsCategoryList Error:\n" + ex.Message.ToString());
                }
                finally
                {
                    cnn.Close();
                }
            }

            return ctglist;
        }

        /// <summary>
        /// Returns the row whose ID equals recid. It returns null when no row matches, and also
        /// when an error was shown. If the query ever returned several rows, the loop would keep
        /// only the last one read.
        /// </summary>
        public static C1ProductsCategory GetC1ProductsCategoryByID(int recid)
        {
            C1ProductsCategory prdctcat = null;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1ProductsCategoryByID");
                cmd.Parameters.AddWithValue("@id", recid);
                SqlDataReader dr = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    dr = cmd.ExecuteReader();
                    // Each pass replaces prdctcat with a fresh object, so only the final row read
                    // survives the loop.
                    while (dr.Read())
                    {
                        prdctcat = new C1ProductsCategory();
                        C1ProductsCategoryDetailsSql(prdctcat, dr);
                    }
                }
                catch (Exception ex)
                {
                    prdctcat = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1ProductsCategory_Provider - GetC1ProductsCategoryByID Error:\n" + ex.Message.ToString());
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
                    // The procedure receives recid as @id; in the Data.mdb branch below it is
                    // written into the SQL text as an integer instead.
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1ProductsCategoryByID");
                    cmd.Parameters.AddWithValue("@id", recid);
                }
                else
                    cmd = new OleDbCommand("Select * from C1ProductsCategory where ID=" + recid, cnn);
                OleDbDataReader dr = null;
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        prdctcat = new C1ProductsCategory();
                        C1ProductsCategoryDetails(prdctcat, dr);
                    }
                }
                catch (Exception ex)
                {
                    prdctcat = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1ProductsCategory_Provider - GetC1ProductsCategoryByID Error:\n" + ex.Message.ToString());
                }
                finally
                {
                    cnn.Close();
                }
            }

            return prdctcat;
        }

        /// <summary>
        /// Looks up a category by its exact name. It returns null both when nothing matches and
        /// after an error. When names are duplicated, the last row read wins, and which one that is
        /// depends on the row order the source returns.
        /// </summary>
        public static C1ProductsCategory GetC1ProductsCategoryByPrdctCtgName(string ctgname)
        {
            C1ProductsCategory prdctcat = null;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1ProductsCategoryByPrdctCtgName");
                // ctgname is passed as given, so a null here reaches the procedure as a parameter
                // with a null value.
                cmd.Parameters.AddWithValue("@ctgname", ctgname);
                SqlDataReader dr = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        prdctcat = new C1ProductsCategory();
                        C1ProductsCategoryDetailsSql(prdctcat, dr);
                    }
                }
                catch (Exception ex)
                {
                    prdctcat = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1ProductsCategory_Provider - GetC1ProductsCategoryByPrdctCtgName Error:\n" + ex.Message.ToString());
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
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1ProductsCategoryByPrdctCtgName");
                    cmd.Parameters.AddWithValue("@ctgname", ctgname);
                }
                else
                {
                    cmd = new OleDbCommand("Select * from C1ProductsCategory where PrdctCtgName=?", cnn);
                    // Only this branch turns a null name into an empty string, which then matches
                    // rows whose name is empty.
                    cmd.Parameters.AddWithValue("@ctgname", ctgname ?? "");
                }
                OleDbDataReader dr = null;
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        prdctcat = new C1ProductsCategory();
                        C1ProductsCategoryDetails(prdctcat, dr);
                    }
                }
                catch (Exception ex)
                {
                    prdctcat = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1ProductsCategory_Provider - GetC1ProductsCategoryByPrdctCtgName Error:\n" + ex.Message.ToString());
                }
                finally
                {
                    cnn.Close();
                }
            }

            return prdctcat;
        }

        /// <summary>
        /// Returns the direct children of ctgupperid, one level only; deeper descendants need
        /// further calls with each child's ID. An empty list means there are no children, and null
        /// means an error was shown.
        /// </summary>
        public static List<C1ProductsCategory> GetC1ProductsCategoryByPrdctCtgUpperID(int ctgupperid)
        {
            List<C1ProductsCategory> prdctcatlist = new List<C1ProductsCategory>();
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1ProductsCategoryByPrdctCtgUpperID");
                cmd.Parameters.AddWithValue("@ctgupid", ctgupperid);
                SqlDataReader dr = null;
                C1ProductsCategory prdctcat = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        prdctcat = new C1ProductsCategory();
                        C1ProductsCategoryDetailsSql(prdctcat, dr);
                        // A new object is created for every row because the list keeps references;
                        // reusing one instance would make every entry equal to the last row read.
                        prdctcatlist.Add(prdctcat);
                    }
                }
                catch (Exception ex)
                {
                    prdctcatlist = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1ProductsCategory_Provider - GetC1ProductsCategoryByPrdctCtgUpperID Error:\n" + ex.Message.ToString());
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
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1ProductsCategoryByPrdctCtgUpperID");
                    cmd.Parameters.AddWithValue("@ctgupid", ctgupperid);
                }
                else
                    cmd = new OleDbCommand("Select * from C1ProductsCategory where PrdctCtgUpperID=" + ctgupperid + " order by PrdctCtgName", cnn);
                OleDbDataReader dr = null;
                C1ProductsCategory prdctcat = null;
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        prdctcat = new C1ProductsCategory();
                        C1ProductsCategoryDetails(prdctcat, dr);
                        prdctcatlist.Add(prdctcat);
                    }
                }
                catch (Exception ex)
                {
                    // Any rows read before the failure are discarded together with the list, so
                    // callers never receive a partial result.
                    prdctcatlist = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1ProductsCategory_Provider - GetC1ProductsCategoryByPrdctCtgUpperID Error:\n" + ex.Message.ToString());
                }
                finally
                {
                    cnn.Close();
                }
            }

            // The OLE DB branch closes cnn in its finally before this return, just as the SQL
            // branch closes cnnSql, so each method leaves its connection closed.
            return prdctcatlist;
        }

        #endregion C1ProductsCategory

    }

}
