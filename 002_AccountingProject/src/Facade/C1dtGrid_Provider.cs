/*
 * Reads and writes rows of the C1dtGrid table, picking one of three backends on every call. When
 * Tools.CnnStrSql is non-empty, all work goes through SQL Server stored procedures on cnnSql.
 * Otherwise it uses OleDb on cnn: a connection string containing "Data.mdb" gets inline SQL text,
 * and any other string calls the same named procedures through Tools.GiveCommand. Both connections
 * are shared static fields that each method opens on demand and closes in its finally block. The
 * two Details methods copy one reader row into an entity for GetC1dtGridByDTID, and most other
 * methods report failure through a message box plus a false or null result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using DevExpress.Xpf.Grid;
using System.Data;
using DevExpress.XtraEditors;
using System.Data.SqlClient;

namespace AccountingProject.Facade
{
    /// <summary>
    /// Stateless apart from the two static connections, so every member is static and callers use
    /// it without creating an instance.
    /// </summary>
    public class C1dtGrid_Provider
    {
        /// <summary>
        /// Built once, when the type is first used, from whatever Tools.CnnStr holds at that
        /// moment; every OleDb method below shares this one object and closes it when it finishes.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        /// <summary>
        /// Built once from Tools.CnnStrSql at type initialisation and shared by every SQL Server
        /// branch; a method that ends closes it for any other user of this field as well.
        /// </summary>
        public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);
      
        #region Functions...
        /// <summary>
        /// Maps the current row of an OleDb reader onto grd, column by column. Each listed column
        /// must be in the result set, or the reader indexer throws. A DBNull in a numeric column
        /// makes the Convert call throw, while DBNull in a text column becomes an empty string.
        /// </summary>
        public static void C1dtGridDetails(Entity.C1dtGrid grd, OleDbDataReader dr)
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
        /// <summary>
        /// Same mapping as C1dtGridDetails but for SqlDataReader; the two must be changed together
        /// so both backends fill the entity identically.
        /// </summary>
        public static void C1dtGridDetailsSql(Entity.C1dtGrid grd, SqlDataReader dr)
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


        /// <summary>
        /// Returns the whole table as a DataTable. Unlike the other methods there is no try/catch
        /// here, so a failing query throws to the caller instead of showing a message box.
        /// </summary>
        public static DataTable GetAllC1dtGrid()
        {
            DataTable dt = new DataTable();
            // An empty SQL Server connection string is the switch that selects the OleDb path; the
            // same test starts every method in this class.
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cm = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1dtGrid");
                SqlDataAdapter da = new SqlDataAdapter(cm);                
                // Fill opens the connection itself when it is closed and closes it again
                // afterwards, which is why this method never calls Open or Close.
                da.Fill(dt);
            }
            else
            {

                OleDbCommand cm;
                // "Data.mdb" in the connection string marks the local database that has no stored
                // procedures, so that branch sends plain SQL instead.
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    cm = Tools.GiveCommand(cnn, "sp_GetAllC1dtGrid");
                }
                else
                {
                    cm = new OleDbCommand("Select * from C1dtGrid", cnn);

                }
                OleDbDataAdapter da = new OleDbDataAdapter(cm);
                da.Fill(dt);
            }

            return dt;
        }

        /// <summary>
        /// Collects the DTID of every row into a list. The result is empty when the table has no
        /// rows and null when the query fails, so callers must check for null separately from
        /// empty.
        /// </summary>
        public static List<int> GetAllC1dtGridDTID()
        {
            List<int> dt = new List<int>();
            int id;
            // The list is filled through the shared connection, which is opened only if it is
            // currently closed and always closed again in finally.
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cm = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1dtGridDTID");

                SqlDataReader dr = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    dr = cm.ExecuteReader();
                    while (dr.Read())
                    {
                        // Reads the first column by position rather than by name, so the procedure
                        // or query must return DTID as its first column.
                        id = Convert.ToInt32(dr[0]);
                        dt.Add(id);
                    }
                }
                catch (Exception ex)
                {
                    // Setting dt to null here is what distinguishes a failed read from an empty
                    // table in the returned value.
                    dt = null;
                    XtraMessageBox.Show("C1dtGrid_Provider - GetAllC1dtGridDTID Error:\n" + ex.Message);

                }
                finally
                {
                    cnnSql.Close();
                }

            }
            else
            {
                OleDbCommand cm;
                // Same three-way backend choice as in GetAllC1dtGrid; only the Data.mdb branch
                // names the column explicitly in its SQL.
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    cm = Tools.GiveCommand(cnn, "sp_GetAllC1dtGridDTID");
                }
                else
                {
                    cm = new OleDbCommand("Select DTID from C1dtGrid ", cnn);
                }
                OleDbDataReader dr = null;
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    dr = cm.ExecuteReader();
                    while (dr.Read())
                    {
                        id = Convert.ToInt32(dr[0]);
                        dt.Add(id);
                    }
                }
                catch (Exception ex)
                {
                    dt = null;
                    XtraMessageBox.Show("C1dtGrid_Provider - GetAllC1dtGridDTID Error:\n" + ex.Message);

                }
                finally
                {
                    cnn.Close();
                }
            }
           

            return dt;
        }

        #endregion

        /// <summary>
        /// Adds one row built from grd and returns true if the command ran without an exception.
        /// DTID is not sent on any path, so the database supplies it; a later GetAllC1dtGridDTID
        /// call is how callers can learn the new value.
        /// </summary>
        public static bool InsertC1dtGrid(Entity.C1dtGrid grd)
        {
            bool insert = false;
            // The SQL Server branch builds, fills and runs its own command completely before the
            // else branch is ever considered; no state is shared between the two.
            if (Tools.CnnStrSql!="")
                {
                    string sl, ds, ks, tt, a2;
                    sl = "";
                    // Decimal fields are sent as text. ToString follows the current culture, so on
                    // a culture with a comma separator 12.5m becomes "12,5", and the Replace turns
                    // it into "12.5" before it reaches the procedure.
                    sl = grd.PRDCTAMONT.ToString();
                    sl = sl.Replace(',', '.');
                    ds = "";
                    ds = grd.PRDCTDISC.ToString();
                    ds = ds.Replace(',', '.');
                    ks = "";
                    ks = grd.PRDCTKDV.ToString();
                    ks = ks.Replace(',', '.');
                    tt = "";
                    tt = grd.PRDCTTOTALAMONT.ToString();
                    tt = tt.Replace(',', '.');
                    a2 = "";
                    a2 = grd.PRDCTAMONT2.ToString();
                    a2 = a2.Replace(',', '.');

                    // Parameters are matched by name for SQL Server, so their order here does not
                    // matter; the names must still match the procedure's declared parameters.
                    SqlCommand cm = Tools.GiveCommandSql(cnnSql, "sp_InsertC1dtGrid");
                    cm.Parameters.AddWithValue("@pcode", grd.PRDCTCODE);
                    cm.Parameters.AddWithValue("@pname", grd.PRDCTNAME);
                    cm.Parameters.AddWithValue("@pamnt", sl);
                    cm.Parameters.AddWithValue("@pkdv", ks);
                    cm.Parameters.AddWithValue("@pdisc", ds);
                    cm.Parameters.AddWithValue("@pttlamnt", tt);
                    cm.Parameters.AddWithValue("@pamnt2", a2);
                    cm.Parameters.AddWithValue("@pid", grd.PRDCTID);
                    cm.Parameters.AddWithValue("@pcount", grd.PRDCTCOUNT);

                    try
                    {
                        if (cnnSql.State == ConnectionState.Closed)
                        {
                            cnnSql.Open();
                        }
                        cm.ExecuteNonQuery();
                        insert = true;
                    }
                    catch (Exception ex)
                    {

                        insert = false;
                        XtraMessageBox.Show("C1dtGrid_Provider - InsertC1dtGrid Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnnSql.Close();
                    }


                }
                else
                {
                    OleDbCommand cm;
                    // Outside Data.mdb the OleDb path repeats the comma-to-dot conversion and the
                    // same named parameters as the SQL Server branch, differing only in the
                    // connection and the command helper.
                    if (!Tools.CnnStr.Contains("Data.mdb"))
                    {
                        string sl, ds, ks, tt, a2;
                        sl = "";
                        sl = grd.PRDCTAMONT.ToString();
                        sl = sl.Replace(',', '.');
                        ds = "";
                        ds = grd.PRDCTDISC.ToString();
                        ds = ds.Replace(',', '.');
                        ks = "";
                        ks = grd.PRDCTKDV.ToString();
                        ks = ks.Replace(',', '.');
                        tt = "";
                        tt = grd.PRDCTTOTALAMONT.ToString();
                        tt = tt.Replace(',', '.');
                        a2 = "";
                        a2 = grd.PRDCTAMONT2.ToString();
                        a2 = a2.Replace(',', '.');


                        cm = Tools.GiveCommand(cnn, "sp_InsertC1dtGrid");
                        cm.Parameters.AddWithValue("@pcode", grd.PRDCTCODE);
                        cm.Parameters.AddWithValue("@pname", grd.PRDCTNAME);
                        cm.Parameters.AddWithValue("@pamnt", sl);
                        cm.Parameters.AddWithValue("@pkdv", ks);
                        cm.Parameters.AddWithValue("@pdisc", ds);
                        cm.Parameters.AddWithValue("@pttlamnt", tt);
                        cm.Parameters.AddWithValue("@pamnt2", a2);
                        cm.Parameters.AddWithValue("@pid", grd.PRDCTID);
                        cm.Parameters.AddWithValue("@pcount", grd.PRDCTCOUNT);

                    }
                    else
                    {
                        // In the Data.mdb branch the decimal text is passed exactly as ToString
                        // produced it, in the current culture's format, with no separator
                        // replacement.
                        string sl, ds, ks, tt, a2;
                        sl = "";
                        sl = grd.PRDCTAMONT.ToString();
                        ds = "";
                        ds = grd.PRDCTDISC.ToString();
                        ks = "";
                        ks = grd.PRDCTKDV.ToString();
                        tt = "";
                        tt = grd.PRDCTTOTALAMONT.ToString();
                        a2 = "";
                        a2 = grd.PRDCTAMONT2.ToString();

                        // OleDb ignores parameter names and binds by position, so the AddWithValue
                        // calls below must stay in the same order as the column list; for example,
                        // the fifth value added, grd.PRDCTID, fills the fifth placeholder,
                        // PRDCTID.
                        cm = new OleDbCommand("insert into C1dtGrid(PRDCTAMONT,PRDCTCODE,PRDCTCOUNT,PRDCTDISC,PRDCTID,PRDCTKDV,PRDCTNAME,PRDCTTOTALAMONT,PRDCTAMONT2) values(?,?,?,?,?,?,?,?,?)", cnn);
                        cm.Parameters.AddWithValue("@pamnt", sl);
                        // A null product code or name is sent as an empty string in this branch
                        // only; the other branches pass the property value unchanged.
                        cm.Parameters.AddWithValue("@pcode", grd.PRDCTCODE ?? "");
                        cm.Parameters.AddWithValue("@pcount", grd.PRDCTCOUNT);
                        cm.Parameters.AddWithValue("@pdisc", ds);
                        cm.Parameters.AddWithValue("@pid", grd.PRDCTID);
                        cm.Parameters.AddWithValue("@pkdv", ks);
                        cm.Parameters.AddWithValue("@pname", grd.PRDCTNAME ?? "");
                        cm.Parameters.AddWithValue("@pttlamnt", tt);
                        cm.Parameters.AddWithValue("@pamnt2", a2);



                    }
                    // The command chosen by either OleDb branch runs here on the shared cnn, which
                    // is opened if closed and closed again in finally whatever happens.
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }
                        cm.ExecuteNonQuery();
                        insert = true;
                    }
                    catch (Exception ex)
                    {

                        insert = false;
                        XtraMessageBox.Show("C1dtGrid_Provider - InsertC1dtGrid Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                // False covers both a thrown error, already shown to the user, and the initial
                // value; true only follows a completed ExecuteNonQuery.
                return insert;
        }

        /// <summary>
        /// Writes every field of grd to the row whose DTID equals grd.DTID and returns true when
        /// the command ran without an exception. A DTID that matches no row still returns true,
        /// because the affected-row count is not checked.
        /// </summary>
        public static bool UpdateC1dtGrid(Entity.C1dtGrid grd)
        {
            bool update = false;

            // Same conversions and parameters as InsertC1dtGrid, plus @id carrying the DTID that
            // selects the row to overwrite.
            if (Tools.CnnStrSql!="")
                {
                    string sl, ds, ks, tt, a2;
                    sl = "";
                    sl = grd.PRDCTAMONT.ToString();
                    sl = sl.Replace(',', '.');
                    ds = "";
                    ds = grd.PRDCTDISC.ToString();
                    ds = ds.Replace(',', '.');
                    ks = "";
                    ks = grd.PRDCTKDV.ToString();
                    ks = ks.Replace(',', '.');
                    tt = "";
                    tt = grd.PRDCTTOTALAMONT.ToString();
                    tt = tt.Replace(',', '.');
                    a2 = "";
                    a2 = grd.PRDCTAMONT2.ToString();
                    a2 = a2.Replace(',', '.');

                    SqlCommand cm = Tools.GiveCommandSql(cnnSql, "sp_UpdateC1dtGrid");
                    cm.Parameters.AddWithValue("@pcode", grd.PRDCTCODE);
                    cm.Parameters.AddWithValue("@pname", grd.PRDCTNAME);
                    cm.Parameters.AddWithValue("@pamnt", sl);
                    cm.Parameters.AddWithValue("@pkdv", ks);
                    cm.Parameters.AddWithValue("@pdisc", ds);
                    cm.Parameters.AddWithValue("@pttlamnt", tt);
                    cm.Parameters.AddWithValue("@pamnt2", a2);
                    cm.Parameters.AddWithValue("@pid", grd.PRDCTID);
                    cm.Parameters.AddWithValue("@pcount", grd.PRDCTCOUNT);
                    // The key goes last here; for SQL Server only its name matters, but the OleDb
                    // branches below depend on its position as well.
                    cm.Parameters.AddWithValue("@id", grd.DTID);

                     try
                    {
                        if (cnnSql.State == ConnectionState.Closed)
                        {
                            cnnSql.Open();
                        }
                        cm.ExecuteNonQuery();
                        update = true;
                    }
                    catch (Exception ex)
                    {

                        update = false;
                        XtraMessageBox.Show("C1dtGrid_Provider - UpdateC1dtGrid Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnnSql.Close();
                    }
                    

                }
                else
                {
                    OleDbCommand cm;
                    // The non-Data.mdb OleDb branch mirrors the SQL Server parameter set,
                    // including @id, against the same procedure name.
                    if (!Tools.CnnStr.Contains("Data.mdb"))
                    {
                        string sl, ds, ks, tt, a2;
                        sl = "";
                        sl = grd.PRDCTAMONT.ToString();
                        sl = sl.Replace(',', '.');
                        ds = "";
                        ds = grd.PRDCTDISC.ToString();
                        ds = ds.Replace(',', '.');
                        ks = "";
                        ks = grd.PRDCTKDV.ToString();
                        ks = ks.Replace(',', '.');
                        tt = "";
                        tt = grd.PRDCTTOTALAMONT.ToString();
                        tt = tt.Replace(',', '.');
                        a2 = "";
                        a2 = grd.PRDCTAMONT2.ToString();
                        a2 = a2.Replace(',', '.');




                        cm = Tools.GiveCommand(cnn, "sp_UpdateC1dtGrid");
                        cm.Parameters.AddWithValue("@pcode", grd.PRDCTCODE);
                        cm.Parameters.AddWithValue("@pname", grd.PRDCTNAME);
                        cm.Parameters.AddWithValue("@pamnt", sl);
                        cm.Parameters.AddWithValue("@pkdv", ks);
                        cm.Parameters.AddWithValue("@pdisc", ds);
                        cm.Parameters.AddWithValue("@pttlamnt", tt);
                        cm.Parameters.AddWithValue("@pamnt2", a2);
                        cm.Parameters.AddWithValue("@pid", grd.PRDCTID);
                        cm.Parameters.AddWithValue("@pcount", grd.PRDCTCOUNT);
                        cm.Parameters.AddWithValue("@id", grd.DTID);
                    }
                    else
                    {
                        // As in the insert, the Data.mdb branch keeps the culture-formatted
                        // decimal text without swapping commas for dots.
                        string sl, ds, ks, tt, a2;
                        sl = "";
                        sl = grd.PRDCTAMONT.ToString();
                        ds = "";
                        ds = grd.PRDCTDISC.ToString();
                        ks = "";
                        ks = grd.PRDCTKDV.ToString();
                        tt = "";
                        tt = grd.PRDCTTOTALAMONT.ToString();
                        a2 = "";
                        a2 = grd.PRDCTAMONT2.ToString();


                        // This column order is not the insert's order, because PRDCTAMONT2 comes
                        // second here, so the parameters below follow this statement and not the
                        // insert.
                        cm = new OleDbCommand("update C1dtGrid set PRDCTAMONT=?,PRDCTAMONT2=?,PRDCTCODE=?,PRDCTCOUNT=?,PRDCTDISC=?,PRDCTID=?,PRDCTKDV=?,PRDCTNAME=?,PRDCTTOTALAMONT=? where DTID=?", cnn);
                        cm.Parameters.AddWithValue("@pamnt", sl);
                        cm.Parameters.AddWithValue("@pamnt2", a2);
                        cm.Parameters.AddWithValue("@pcode", grd.PRDCTCODE ?? "");
                        cm.Parameters.AddWithValue("@pcount", grd.PRDCTCOUNT);
                        cm.Parameters.AddWithValue("@pdisc", ds);
                        cm.Parameters.AddWithValue("@pid", grd.PRDCTID);
                        cm.Parameters.AddWithValue("@pkdv", ks);
                        cm.Parameters.AddWithValue("@pname", grd.PRDCTNAME ?? "");
                        cm.Parameters.AddWithValue("@pttlamnt", tt);
                        // Binds to the final placeholder in the WHERE clause; adding a new SET
                        // column means inserting its parameter before this line.
                        cm.Parameters.AddWithValue("@id", grd.DTID);
                    }
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }
                        cm.ExecuteNonQuery();
                        update = true;
                    }
                    catch (Exception ex)
                    {

                        update = false;
                        XtraMessageBox.Show("C1dtGrid_Provider - UpdateC1dtGrid Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                    
                }
                return update;

        }

        /// <summary>
        /// Removes every row from the table and returns true when the command ran. No parameters
        /// are involved on any of the three paths.
        /// </summary>
        public static bool DeleteAllC1dtGrid()
        {
            bool delete = false;

            if (Tools.CnnStrSql!="")
                {
                    // The procedure takes no arguments; what it deletes is defined entirely on the
                    // database side.
                    SqlCommand cm = Tools.GiveCommandSql(cnnSql, "sp_DeleteAllC1dtGrid");

                    try
                    {
                        if (cnnSql.State == ConnectionState.Closed)
                        {
                            cnnSql.Open();
                        }
                        cm.ExecuteNonQuery();
                        delete = true;
                    }
                    catch (Exception ex)
                    {

                        delete = false;
                        XtraMessageBox.Show("C1dtGrid_Provider - DeleteAllC1dtGrid Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnnSql.Close();
                    }

                }
                else
                {

                    OleDbCommand cm;
                    if (!Tools.CnnStr.Contains("Data.mdb"))
                    {
                        cm = Tools.GiveCommand(cnn, "sp_DeleteAllC1dtGrid");
                    }
                    else
                    {
                        // Without a WHERE clause this statement empties the whole table.
                        cm = new OleDbCommand("delete from C1dtGrid ", cnn);
                    }


                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }
                        cm.ExecuteNonQuery();
                        delete = true;
                    }
                    catch (Exception ex)
                    {

                        delete = false;
                        XtraMessageBox.Show("C1dtGrid_Provider - DeleteAllC1dtGrid Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                return delete;

        }

        /// <summary>
        /// Deletes the row with the given DTID and returns true if the command ran, even when no
        /// row had that key.
        /// </summary>
        public static bool DeleteC1dtGrid(int dtid)
        {
            bool delete = false;
            if (Tools.CnnStrSql!="")
                {
                    SqlCommand cm = Tools.GiveCommandSql(cnnSql, "sp_DeleteC1dtGrid");
                    // The key is passed as a parameter named @id for both stored-procedure paths.
                    cm.Parameters.AddWithValue("@id", dtid);

                    try
                    {
                        if (cnnSql.State == ConnectionState.Closed)
                        {
                            cnnSql.Open();
                        }
                        cm.ExecuteNonQuery();
                        delete = true;
                    }
                    catch (Exception ex)
                    {
                        delete = false;
                        XtraMessageBox.Show("C1dtGrid_Provider - DeleteC1dtGrid Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnnSql.Close();
                    }
                    

                }
                else
                {
                    OleDbCommand cm;
                    if (!Tools.CnnStr.Contains("Data.mdb"))
                    {
                        cm = Tools.GiveCommand(cnn, "sp_DeleteC1dtGrid");
                        cm.Parameters.AddWithValue("@id", dtid);

                    }
                    else
                    {
                        // In the Data.mdb branch the integer is placed directly into the statement
                        // text, so no parameter is added.
                        cm = new OleDbCommand("delete from C1dtGrid where DTID=" + dtid, cnn);

                    }
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }
                        cm.ExecuteNonQuery();
                        delete = true;
                    }
                    catch (Exception ex)
                    {
                        delete = false;
                        XtraMessageBox.Show("C1dtGrid_Provider - DeleteC1dtGrid Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                return delete;
        }

        /// <summary>
        /// Deletes placeholder rows without taking any arguments. In the Data.mdb branch these are
        /// rows whose PRDCTAMONT and PRDCTID are both zero, while the procedure branches rely on
        /// the procedure's own filter.
        /// </summary>
        public static bool DeleteC1dtGridByPIDandPAmount()
        {
            bool delete = false;
            if (Tools.CnnStrSql!="")
                {
                    // No parameters are added, so the selection criteria must be built into the
                    // procedure.
                    SqlCommand cm = Tools.GiveCommandSql(cnnSql, "sp_DeleteC1dtGridByPIDandPAmount");

                    try
                    {
                        if (cnnSql.State == ConnectionState.Closed)
                        {
                            cnnSql.Open();
                        }
                        cm.ExecuteNonQuery();
                        delete = true;
                    }
                    catch (Exception ex)
                    {

                        delete = false;
                        XtraMessageBox.Show("C1dtGrid_Provider - DeleteC1dtGridByPIDandPAmount Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnnSql.Close();
                    }

                }
                else
                {

                    OleDbCommand cm;
                    if (!Tools.CnnStr.Contains("Data.mdb"))
                    {
                        cm = Tools.GiveCommand(cnn, "sp_DeleteC1dtGridByPIDandPAmount");
                    }
                    else
                    {
                        // Both conditions must hold, so a row with a zero amount but a real
                        // product ID is kept.
                        cm = new OleDbCommand("delete from C1dtGrid where PRDCTAMONT=0 and PRDCTID=0", cnn);
                    }


                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }
                        cm.ExecuteNonQuery();
                        delete = true;
                    }
                    catch (Exception ex)
                    {

                        delete = false;
                        XtraMessageBox.Show("C1dtGrid_Provider - DeleteC1dtGridByPIDandPAmount Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }

                }
                return delete;
        }

        /// <summary>
        /// Deletes rows that have no product code and no product ID. Like
        /// DeleteC1dtGridByPIDandPAmount it takes no input, and only the Data.mdb branch states the
        /// filter in this code.
        /// </summary>
        public static bool DeleteC1dtGridByPIDandPCode()
        {
            bool delete = false;
            if (Tools.CnnStrSql!="")
                {
                    SqlCommand cm = Tools.GiveCommandSql(cnnSql, "sp_DeleteC1dtGridByPIDandPCode");

                    try
                    {
                        if (cnnSql.State == ConnectionState.Closed)
                        {
                            cnnSql.Open();
                        }
                        cm.ExecuteNonQuery();
                        delete = true;
                    }
                    catch (Exception ex)
                    {

                        delete = false;
                        XtraMessageBox.Show("C1dtGrid_Provider - DeleteC1dtGridByPIDandPCode Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnnSql.Close();
                    }
                }
                else
                {
                    OleDbCommand cm;
                    if (!Tools.CnnStr.Contains("Data.mdb"))
                    {
                        cm = Tools.GiveCommand(cnn, "sp_DeleteC1dtGridByPIDandPCode");
                    }
                    else
                    {
                        // Matches an empty string only; a NULL PRDCTCODE does not satisfy = '' in
                        // SQL, so such rows are not removed by this statement.
                        cm = new OleDbCommand("delete from C1dtGrid where PRDCTCODE='' and PRDCTID=0", cnn);

                    }
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }
                        cm.ExecuteNonQuery();
                        delete = true;
                    }
                    catch (Exception ex)
                    {

                        delete = false;
                        XtraMessageBox.Show("C1dtGrid_Provider - DeleteC1dtGridByPIDandPCode Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                return delete;
        }

        /// <summary>
        /// Loads one row by DTID into a new entity. It returns null when no row matches or when the
        /// read fails, so a null result alone does not say which of the two happened.
        /// </summary>
        public static Entity.C1dtGrid GetC1dtGridByDTID(int id)
        {
            Entity.C1dtGrid grd = null;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cm = Tools.GiveCommandSql(cnnSql, "sp_GetC1dtGridByDTID");
                cm.Parameters.AddWithValue("@id", id);
                SqlDataReader dr = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    dr = cm.ExecuteReader();
                    // A fresh entity is created for each row read, so if several rows came back
                    // the last one would be returned; zero rows leaves grd null.
                    while (dr.Read())
                    {
                        grd = new Entity.C1dtGrid();
                        C1dtGridDetailsSql(grd, dr);
                    }
                }
                catch (Exception ex)
                {
                    // Reset to null so a partly filled entity from before the error is not
                    // returned.
                    grd = null;
                    XtraMessageBox.Show("C1dtGrid_Provider - DeleteC1dtGridByPIDandPCode Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cm;
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    cm = Tools.GiveCommand(cnn, "sp_GetC1dtGridByDTID");
                    cm.Parameters.AddWithValue("@id", id);
                }
                else
                {
                    // As in DeleteC1dtGrid, the Data.mdb branch builds the key into the SQL text
                    // instead of adding a parameter.
                    cm = new OleDbCommand("Select * from C1dtGrid where DTID=" + id, cnn);
                }
                OleDbDataReader dr = null;
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    dr = cm.ExecuteReader();
                    while (dr.Read())
                    {
                        grd = new Entity.C1dtGrid();
                        C1dtGridDetails(grd, dr);
                    }
                }
                catch (Exception ex)
                {
                    grd = null;
                    XtraMessageBox.Show("C1dtGrid_Provider - DeleteC1dtGridByPIDandPCode Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
                // The connection was closed in finally before this return, and the returned entity
                // is independent of the reader.
                return grd;
        }
    }
}
