/*
 * Reads and writes rows of the C1dtGridUpdate table by one of three routes, chosen afresh on each
 * call. A non-empty Tools.CnnStrSql sends the call to SqlClient stored procedures. Otherwise OleDb
 * stored procedures are used, or inline OleDb SQL when Tools.CnnStr contains "Data.mdb". Every
 * method uses one of the two static connections below: it opens the connection only if it is
 * closed and closes it in finally, so calls on the same connection must not overlap. Write and
 * delete methods report failure by showing an XtraMessageBox and returning false, lookups by
 * returning null, while GetAllC1dtGridUpdate lets exceptions reach its caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using System.Data;
using AccountingProject.Entity;
using DevExpress.XtraEditors;
using System.Data.SqlClient;

namespace AccountingProject.Facade
{
    /// <summary>
    /// Static-only provider with no per-instance state, so every caller shares the two connections
    /// declared here.
    /// </summary>
    public class C1dtGridUpdate_Provider
    {
        /// <summary>
        /// Built once from Tools.CnnStr when the class is first used. Later changes to Tools.CnnStr
        /// do not reach this object, though the per-call routing below still reads Tools.CnnStr
        /// each time.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        /// <summary>
        /// Built once from Tools.CnnStrSql on first use of the class, like the OleDb connection
        /// above. Only the SqlClient branches open and close it.
        /// </summary>
        public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);


        /// <summary>
        /// Copies the current OleDb reader row into grd by column name, so the reader must already
        /// be positioned by Read. Numeric columns go through Convert, which throws on DBNull. The
        /// two text columns go through ToString, which turns DBNull into an empty string. grd is
        /// filled in place and nothing is returned.
        /// </summary>
        public static void C1dtGridUpdateDetails(C1dtGridUpdate grd, OleDbDataReader dr)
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
        /// SqlClient twin of C1dtGridUpdateDetails, with the same column list and the same DBNull
        /// behaviour. Keep the two in step when a column is added or renamed.
        /// </summary>
        public static void C1dtGridUpdateDetailsSql(C1dtGridUpdate grd, SqlDataReader dr)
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
        /// Returns every row as a DataTable. Fill opens a closed connection itself and closes it
        /// again, so no explicit Open or Close is needed. There is no catch here: a failing query
        /// throws to the caller instead of showing a message box.
        /// </summary>
        public static DataTable GetAllC1dtGridUpdate()
        {

            DataTable dt = new DataTable();
            // A non-empty Tools.CnnStrSql selects the SqlClient route for this call only; the same
            // test opens every method in this class.
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1dtGridUpdate");
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
            }
            else
            {
                OleDbCommand cmd;
                // Any OleDb connection string without "Data.mdb" is sent to a stored procedure;
                // only strings containing that text get the inline SELECT.
                if (Tools.CnnStr.Contains("Data.mdb") != true)
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetAllC1dtGridUpdate");
                }
                else
                {
                    // SELECT * returns whatever columns the table has, so the DataTable's columns
                    // follow the table schema rather than the entity's fields.
                    cmd = new OleDbCommand("Select * from C1dtGridUpdate", cnn);
                }
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(dt);
            }
            return dt;
        }

        /// <summary>
        /// Collects the first column of each returned row as an int. Returns an empty list when
        /// there are no rows and null when anything throws, so callers must check for null before
        /// counting or iterating.
        /// </summary>
        public static List<int> GetAllC1dtGridUpdateDTID()
        {
            List<int> liste = new List<int>();

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1dtGridUpdateDTID");
                SqlDataReader reader = null;

                try
                {
                    // Opens only when closed, so an already open shared connection is reused; the
                    // finally block closes it either way.
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        // Column 0 is read by position, so the procedure must return the id as its
                        // first column. A DBNull there makes Convert throw, and the whole result
                        // becomes null.
                        int s = Convert.ToInt32(reader[0]);
                        liste.Add(s);
                    }
                }
                catch (Exception err)
                {
                    // Any ids gathered before the error are discarded; null is how the caller
                    // learns the read failed.
                    liste = null;
                    XtraMessageBox.Show("C1dtGridUpdate_Provider - GetAllC1dtGridUpdateDTID Error:\n" + err.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;
                if (Tools.CnnStr.Contains("Data.mdb") != true)
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetAllC1dtGridUpdateDTID");
                }
                else
                {
                    // Returns only DTID, which is what the positional reader[0] below expects.
                    cmd = new OleDbCommand("Select DTID from C1dtGridUpdate ", cnn);
                }
                OleDbDataReader reader = null;

                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        int s = Convert.ToInt32(reader[0]);
                        liste.Add(s);
                    }
                }
                catch (Exception err)
                {
                    liste = null;
                    XtraMessageBox.Show("C1dtGridUpdate_Provider - GetAllC1dtGridUpdateDTID Error:\n" + err.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return liste;
        }

        /// <summary>
        /// Adds one row built from grd and returns true when the command runs without throwing,
        /// false otherwise. DTID is never sent, so its value on grd has no effect. The five decimal
        /// fields are converted to text before they are sent.
        /// </summary>
        public static Boolean InsertC1dtGridUpdate(C1dtGridUpdate grd)
        {
            Boolean result = false;
            if (Tools.CnnStrSql != "")
            {
                string lst_amount = "";
                // ToString uses the current culture, so 12.5 comes out as "12,5" on a culture with
                // a comma separator. Replacing ',' with '.' turns that into "12.5".
                lst_amount = grd.PRDCTAMONT.ToString();
                lst_amount = lst_amount.Replace(',', '.');
                string lst_disc = "";
                lst_disc = grd.PRDCTDISC.ToString();
                lst_disc = lst_disc.Replace(',', '.');
                string lst_kdv = "";
                lst_kdv = grd.PRDCTKDV.ToString();
                lst_kdv = lst_kdv.Replace(',', '.');
                string lst_ttlAmnt = "";
                lst_ttlAmnt = grd.PRDCTTOTALAMONT.ToString();
                lst_ttlAmnt = lst_ttlAmnt.Replace(',', '.');
                string lst_ttlAmnt2 = "";
                lst_ttlAmnt2 = grd.PRDCTAMONT2.ToString();
                lst_ttlAmnt2 = lst_ttlAmnt2.Replace(',', '.');

                // SqlClient binds these by their @ names, so the names must match the procedure's
                // parameter names, while their order here does not matter.
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_InsertC1dtGridUpdate");
                cmd.Parameters.AddWithValue("@pcode", grd.PRDCTCODE);
                cmd.Parameters.AddWithValue("@pname", grd.PRDCTNAME);
                cmd.Parameters.AddWithValue("@pamnt", lst_amount);
                cmd.Parameters.AddWithValue("@pkdv", lst_kdv);
                cmd.Parameters.AddWithValue("@pdisc", lst_disc);
                cmd.Parameters.AddWithValue("@pttlamnt", lst_ttlAmnt);
                cmd.Parameters.AddWithValue("@pamnt2", lst_ttlAmnt2);
                cmd.Parameters.AddWithValue("@pid", grd.PRDCTID);
                cmd.Parameters.AddWithValue("@pcount", grd.PRDCTCOUNT);

                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    // Set once ExecuteNonQuery returns without an exception; the affected row
                    // count is not read.
                    result = true;
                }
                catch (Exception err)
                {
                    result = false;
                    // The message goes to the user here and only false reaches the caller, so
                    // callers never see the exception itself.
                    XtraMessageBox.Show("C1dtGridUpdate_Provider - InsertC1dtGridUpdate Error:\n" + err.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;
                string lst_amount = "";
                // Same comma-to-dot conversion as the SqlClient branch. Only the OleDb
                // stored-procedure route uses these values, because the inline route below
                // overwrites them.
                lst_amount = grd.PRDCTAMONT.ToString();
                lst_amount = lst_amount.Replace(',', '.');
                string lst_disc = "";
                lst_disc = grd.PRDCTDISC.ToString();
                lst_disc = lst_disc.Replace(',', '.');
                string lst_kdv = "";
                lst_kdv = grd.PRDCTKDV.ToString();
                lst_kdv = lst_kdv.Replace(',', '.');
                string lst_ttlAmnt = "";
                lst_ttlAmnt = grd.PRDCTTOTALAMONT.ToString();
                lst_ttlAmnt = lst_ttlAmnt.Replace(',', '.');
                string lst_ttlAmnt2 = "";
                lst_ttlAmnt2 = grd.PRDCTAMONT2.ToString();
                lst_ttlAmnt2 = lst_ttlAmnt2.Replace(',', '.');

                if (Tools.CnnStr.Contains("Data.mdb") != true)
                {
                    // OleDb ignores parameter names and binds by position, so these calls must
                    // stay in the order the procedure declares its parameters.
                    cmd = Tools.GiveCommand(cnn, "sp_InsertC1dtGridUpdate");

                    cmd.Parameters.AddWithValue("@pcode", grd.PRDCTCODE);
                    cmd.Parameters.AddWithValue("@pname", grd.PRDCTNAME);
                    cmd.Parameters.AddWithValue("@pamnt", lst_amount);
                    cmd.Parameters.AddWithValue("@pkdv", lst_kdv);
                    cmd.Parameters.AddWithValue("@pdisc", lst_disc);
                    cmd.Parameters.AddWithValue("@pttlamnt", lst_ttlAmnt);
                    cmd.Parameters.AddWithValue("@pamnt2", lst_ttlAmnt2);
                    cmd.Parameters.AddWithValue("@pid", grd.PRDCTID);
                    cmd.Parameters.AddWithValue("@pcount", grd.PRDCTCOUNT);
                }
                else
                {
                    // The inline route rebuilds all five strings from plain ToString, so the
                    // comma-to-dot replacement above does not apply. The text carries the current
                    // culture's separator, for example "12,5" on a comma culture.
                    lst_amount = "";
                    lst_amount = grd.PRDCTAMONT.ToString();
                    lst_disc = "";
                    lst_disc = grd.PRDCTDISC.ToString();
                    lst_kdv = "";
                    lst_kdv = grd.PRDCTKDV.ToString();
                    lst_ttlAmnt = "";
                    lst_ttlAmnt = grd.PRDCTTOTALAMONT.ToString();
                    lst_ttlAmnt2 = "";
                    lst_ttlAmnt2 = grd.PRDCTAMONT2.ToString();
                    // Only code and name go through ? placeholders. The amounts are written as
                    // quoted text, and count and id are written as bare integers. PRDCTCODE is the
                    // first ? and PRDCTNAME the second in the column list, which is why @pcode is
                    // added before @pname.
                    cmd = new OleDbCommand("insert into C1dtGridUpdate(PRDCTAMONT,PRDCTCODE,PRDCTCOUNT,PRDCTDISC,PRDCTID,PRDCTKDV,PRDCTNAME,PRDCTTOTALAMONT,PRDCTAMONT2) values('" + lst_amount + "',?," + grd.PRDCTCOUNT + ",'" + lst_disc + "'," + grd.PRDCTID + ",'" + lst_kdv + "',?,'" + lst_ttlAmnt + "','" + lst_ttlAmnt2 + "')", cnn);
                    // A null code or name is stored as an empty string. A row saved here with a
                    // null code and PRDCTID 0 is therefore matched later by the PRDCTCODE='' test
                    // in DeleteC1dtGridUpdateByPIDandPCode.
                    cmd.Parameters.AddWithValue("@pcode", grd.PRDCTCODE ?? "");
                    cmd.Parameters.AddWithValue("@pname", grd.PRDCTNAME ?? "");
                }

                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    cmd.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception err)
                {
                    result = false;
                    XtraMessageBox.Show("C1dtGridUpdate_Provider - InsertC1dtGridUpdate Error:\n" + err.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Rewrites the row whose DTID equals grd.DTID with all other fields of grd. Returns true
        /// when the command runs without throwing; the affected row count is not read, so a DTID
        /// with no row also gives true on the inline route.
        /// </summary>
        public static Boolean UpdateC1dtGridUpdate(C1dtGridUpdate grd)
        {
            Boolean result = false;
            if (Tools.CnnStrSql != "")
            {
                string lst_amount = "";
                lst_amount = grd.PRDCTAMONT.ToString();
                lst_amount = lst_amount.Replace(',', '.');
                string lst_disc = "";
                lst_disc = grd.PRDCTDISC.ToString();
                lst_disc = lst_disc.Replace(',', '.');
                string lst_kdv = "";
                lst_kdv = grd.PRDCTKDV.ToString();
                lst_kdv = lst_kdv.Replace(',', '.');
                string lst_ttlAmnt = "";
                lst_ttlAmnt = grd.PRDCTTOTALAMONT.ToString();
                lst_ttlAmnt = lst_ttlAmnt.Replace(',', '.');
                string lst_ttlAmnt2 = "";
                lst_ttlAmnt2 = grd.PRDCTAMONT2.ToString();
                lst_ttlAmnt2 = lst_ttlAmnt2.Replace(',', '.');

                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_UpdateC1dtGridUpdate");

                cmd.Parameters.AddWithValue("@pcode", grd.PRDCTCODE);
                cmd.Parameters.AddWithValue("@pname", grd.PRDCTNAME);
                cmd.Parameters.AddWithValue("@pamnt", lst_amount);
                cmd.Parameters.AddWithValue("@pkdv", lst_kdv);
                cmd.Parameters.AddWithValue("@pdisc", lst_disc);
                cmd.Parameters.AddWithValue("@pttlamnt", lst_ttlAmnt);
                cmd.Parameters.AddWithValue("@pamnt2", lst_ttlAmnt2);
                cmd.Parameters.AddWithValue("@pid", grd.PRDCTID);
                cmd.Parameters.AddWithValue("@pcount", grd.PRDCTCOUNT);
                // @id carries the row key; every other parameter carries a new column value.
                cmd.Parameters.AddWithValue("@id", grd.DTID);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception err)
                {
                    result = false;
                    XtraMessageBox.Show("C1dtGridUpdate_Provider - UpdateC1dtGridUpdate Error:\n" + err.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;
                string lst_amount = "";
                // Same comma-to-dot conversion as above, kept only by the OleDb stored-procedure
                // route.
                lst_amount = grd.PRDCTAMONT.ToString();
                lst_amount = lst_amount.Replace(',', '.');
                string lst_disc = "";
                lst_disc = grd.PRDCTDISC.ToString();
                lst_disc = lst_disc.Replace(',', '.');
                string lst_kdv = "";
                lst_kdv = grd.PRDCTKDV.ToString();
                lst_kdv = lst_kdv.Replace(',', '.');
                string lst_ttlAmnt = "";
                lst_ttlAmnt = grd.PRDCTTOTALAMONT.ToString();
                lst_ttlAmnt = lst_ttlAmnt.Replace(',', '.');
                string lst_ttlAmnt2 = "";
                lst_ttlAmnt2 = grd.PRDCTAMONT2.ToString();
                lst_ttlAmnt2 = lst_ttlAmnt2.Replace(',', '.');
                if (Tools.CnnStr.Contains("Data.mdb") != true)
                {
                    cmd = Tools.GiveCommand(cnn, "sp_UpdateC1dtGridUpdate");
                    cmd.Parameters.AddWithValue("@pcode", grd.PRDCTCODE);
                    cmd.Parameters.AddWithValue("@pname", grd.PRDCTNAME);
                    cmd.Parameters.AddWithValue("@pamnt", lst_amount);
                    cmd.Parameters.AddWithValue("@pkdv", lst_kdv);
                    cmd.Parameters.AddWithValue("@pdisc", lst_disc);
                    cmd.Parameters.AddWithValue("@pttlamnt", lst_ttlAmnt);
                    cmd.Parameters.AddWithValue("@pamnt2", lst_ttlAmnt2);
                    cmd.Parameters.AddWithValue("@pid", grd.PRDCTID);
                    cmd.Parameters.AddWithValue("@pcount", grd.PRDCTCOUNT);
                    // Positional binding again: @id is added last, so the procedure's key
                    // parameter must be its last one.
                    cmd.Parameters.AddWithValue("@id", grd.DTID);
                }
                else
                {
                    // As in the insert, the inline route goes back to culture-formatted text and
                    // drops the dot conversion above.
                    lst_amount = "";
                    lst_amount = grd.PRDCTAMONT.ToString();
                    lst_disc = "";
                    lst_disc = grd.PRDCTDISC.ToString();
                    lst_kdv = "";
                    lst_kdv = grd.PRDCTKDV.ToString();
                    lst_ttlAmnt = "";
                    lst_ttlAmnt = grd.PRDCTTOTALAMONT.ToString();
                    lst_ttlAmnt2 = "";
                    lst_ttlAmnt2 = grd.PRDCTAMONT2.ToString();
                    // PRDCTCODE=? comes before PRDCTNAME=? in the SET list, matching the order of
                    // the two parameters added next. DTID in the WHERE clause is a bare integer,
                    // for example where DTID=42.
                    cmd = new OleDbCommand("update C1dtGridUpdate set PRDCTAMONT='" + lst_amount + "',PRDCTAMONT2='" + lst_ttlAmnt2 + "',PRDCTCODE=?,PRDCTCOUNT=" + grd.PRDCTCOUNT + ",PRDCTDISC='" + lst_disc + "',PRDCTID=" + grd.PRDCTID + ",PRDCTKDV='" + lst_kdv + "',PRDCTNAME=?,PRDCTTOTALAMONT='" + lst_ttlAmnt + "' where DTID=" + grd.DTID, cnn);
                    cmd.Parameters.AddWithValue("@pcode", grd.PRDCTCODE ?? "");
                    cmd.Parameters.AddWithValue("@pname", grd.PRDCTNAME ?? "");
                }

                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    cmd.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception err)
                {
                    result = false;
                    XtraMessageBox.Show("C1dtGridUpdate_Provider - UpdateC1dtGridUpdate Error:\n" + err.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Empties the table by the chosen route. Returns false and shows a message if the command
        /// throws.
        /// </summary>
        public static Boolean DeleteAllC1dtGridUpdate()
        {
            Boolean result = false;


            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_DeleteAllC1dtGridUpdate");

                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception err)
                {
                    result = false;
                    XtraMessageBox.Show("C1dtGridUpdate_Provider - DeleteAllC1dtGridUpdate Error:\n" + err.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;
                if (Tools.CnnStr.Contains("Data.mdb") != true)
                {
                    cmd = Tools.GiveCommand(cnn, "sp_DeleteAllC1dtGridUpdate");
                }
                else
                {
                    // With no WHERE clause, every row is removed.
                    cmd = new OleDbCommand("delete from C1dtGridUpdate ", cnn);
                }

                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    cmd.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception err)
                {
                    result = false;
                    XtraMessageBox.Show("C1dtGridUpdate_Provider - DeleteAllC1dtGridUpdate Error:\n" + err.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Removes the row whose DTID equals dtid. On the inline route a dtid with no matching row
        /// is not an error, so true is still returned.
        /// </summary>
        public static Boolean DeleteC1dtGridUpdate(int dtid)
        {
            Boolean result = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_DeleteC1dtGridUpdate");
                cmd.Parameters.AddWithValue("@id", dtid);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception err)
                {
                    result = false;
                    XtraMessageBox.Show("C1dtGridUpdate_Provider - DeleteC1dtGridUpdate Error:\n" + err.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;

                if (Tools.CnnStr.Contains("Data.mdb") != true)
                {
                    cmd = Tools.GiveCommand(cnn, "sp_DeleteC1dtGridUpdate");
                    // OleDb binds by position, so @id feeds the procedure's first parameter
                    // whatever it is named.
                    cmd.Parameters.AddWithValue("@id", dtid);
                }
                else
                {
                    // dtid is an int, so the text is a bare number such as DTID=42.
                    cmd = new OleDbCommand("delete from C1dtGridUpdate where DTID=" + dtid, cnn);
                }


                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    cmd.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception err)
                {
                    result = false;
                    XtraMessageBox.Show("C1dtGridUpdate_Provider - DeleteC1dtGridUpdate Error:\n" + err.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Takes no arguments: which rows go is fixed by the procedure or, on the inline route, by
        /// the WHERE clause below.
        /// </summary>
        public static Boolean DeleteC1dtGridUpdateByPIDandPAmount()
        {
            Boolean result = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_DeleteC1dtGridUpdateByPIDandPAmount");

                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception err)
                {
                    result = false;
                    XtraMessageBox.Show("C1dtGridUpdate_Provider - DeleteC1dtGridUpdateByPIDandPAmount Error:\n" + err.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;

                if (Tools.CnnStr.Contains("Data.mdb") != true)
                {
                    cmd = Tools.GiveCommand(cnn, "sp_DeleteC1dtGridUpdateByPIDandPAmount");
                }
                else
                {
                    // Removes only rows where both PRDCTAMONT and PRDCTID are 0. For example, a
                    // row with amount 0 and id 7 stays.
                    cmd = new OleDbCommand("delete from C1dtGridUpdate where PRDCTAMONT=0 and PRDCTID=0", cnn);
                }


                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    cmd.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception err)
                {
                    result = false;
                    XtraMessageBox.Show("C1dtGridUpdate_Provider - DeleteC1dtGridUpdateByPIDandPAmount Error:\n" + err.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Takes no arguments: the procedure or the inline WHERE clause below fixes which rows are
        /// removed.
        /// </summary>
        public static Boolean DeleteC1dtGridUpdateByPIDandPCode()
        {
            Boolean result = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_DeleteC1dtGridUpdateByPIDandPCode");

                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception err)
                {
                    result = false;
                    XtraMessageBox.Show("C1dtGridUpdate_Provider - DeleteC1dtGridUpdateByPIDandPCode Error:\n" + err.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;

                if (Tools.CnnStr.Contains("Data.mdb") != true)
                {
                    cmd = Tools.GiveCommand(cnn, "sp_DeleteC1dtGridUpdateByPIDandPCode");
                }
                else
                {
                    // Removes rows whose PRDCTCODE is the empty string and PRDCTID is 0. In SQL,
                    // NULL = '' is not true, so rows holding a NULL code stay; inserts on this
                    // route store null codes as '' instead.
                    cmd = new OleDbCommand("delete from C1dtGridUpdate where PRDCTCODE='' and PRDCTID=0", cnn);
                }


                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    cmd.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception err)
                {
                    result = false;
                    XtraMessageBox.Show("C1dtGridUpdate_Provider - DeleteC1dtGridUpdateByPIDandPCode Error:\n" + err.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the row whose DTID equals id, or null when no row matches or anything throws.
        /// </summary>
        public static C1dtGridUpdate GetC1dtGridUpdateByDTID(int id)
        {
            C1dtGridUpdate grd = null;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1dtGridUpdateByDTID");
                cmd.Parameters.AddWithValue("@id", id);
                SqlDataReader reader = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    reader = cmd.ExecuteReader();

                    // Each row read replaces grd, so if several rows came back, the last one would
                    // be returned.
                    while (reader.Read())
                    {
                        grd = new C1dtGridUpdate();
                        // Mapping errors, such as DBNull in a numeric column, are caught below and
                        // turn the result into null.
                        C1dtGridUpdateDetailsSql(grd, reader);
                    }
                }
                catch (Exception err)
                {
                    // An entity built before the failure is dropped, so callers see only null.
                    grd = null;
                    XtraMessageBox.Show("C1dtGridUpdate_Provider - GetC1dtGridUpdateByDTID Error:\n" + err.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;

                if (Tools.CnnStr.Contains("Data.mdb") != true)
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1dtGridUpdateByDTID");
                    cmd.Parameters.AddWithValue("@id", id);
                }
                else
                {
                    // id is an int, so the inline WHERE reads like DTID=42.
                    cmd = new OleDbCommand("Select * from C1dtGridUpdate where DTID=" + id, cnn);
                }



                OleDbDataReader reader = null;
                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    reader = cmd.ExecuteReader();

                    while (reader.Read())
                    {
                        grd = new C1dtGridUpdate();
                        // Uses the OleDb mapper; the SqlClient branch above uses
                        // C1dtGridUpdateDetailsSql with the same columns.
                        C1dtGridUpdateDetails(grd, reader);
                    }
                }
                catch (Exception err)
                {
                    grd = null;
                    XtraMessageBox.Show("C1dtGridUpdate_Provider - GetC1dtGridUpdateByDTID Error:\n" + err.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }

            return grd;
        }
    }
}
