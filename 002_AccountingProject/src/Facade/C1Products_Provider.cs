/*
 * Reads and writes rows of the C1Products table against one of three back ends, chosen again on
 * every call. SQL Server is used through cnnSql when Tools.CnnStrSql is non-empty; otherwise OLE
 * DB is used through cnn. Under OLE DB, a connection string containing "Data.mdb" switches to
 * plain inline queries, while any other string keeps the commands built by Tools for the sp_
 * names, or the set dateformat dmy prefix. Every reader and writer opens the shared static
 * connection only if it is closed and closes it in a finally block, so all calls reuse the same
 * two connection objects one after another. Readers pass each record to C1ProductsDetails or
 * C1ProductsDetailsSql, which copy the same sixteen columns into a C1Products object. Failures are
 * either shown in an XtraMessageBox or swallowed silently and turned into false, null or 0, except
 * in the three DataTable methods, which have no catch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AccountingProject.Entity;
using System.Data.OleDb;
using System.Data;
using System.Data.SqlClient;
using DevExpress.XtraEditors;

namespace AccountingProject.Facade
{
    /// <summary>
    /// Has only static members, so callers use the class name directly and every caller shares the
    /// two connection fields below.
    /// </summary>
    public class C1Products_Provider
    {
        /// <summary>
        /// Created once, when the type is first used, from the value Tools.CnnStr has at that
        /// moment; a later change to Tools.CnnStr does not reach this object, although the branch
        /// tests below read Tools.CnnStr afresh on every call.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        /// <summary>
        /// Built from Tools.CnnStrSql at type initialisation whatever its value; it is opened only
        /// in the branches taken when Tools.CnnStrSql is non-empty.
        /// </summary>
        public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);   

        /// <summary>
        /// Copies one OLE DB record into prdct by column name, so the reader's query must return
        /// all sixteen columns named here, or the indexer throws IndexOutOfRangeException and the
        /// calling method's catch takes over.
        /// </summary>
        public static void C1ProductsDetails(C1Products prdct, OleDbDataReader dr)
        {
            // Convert.ToInt32, ToDecimal and ToDateTime throw InvalidCastException on DBNull, so a
            // NULL in any numeric or date column aborts the read, whereas the text columns use
            // ToString, which turns DBNull into an empty string.
            prdct.ID = Convert.ToInt32(dr["ID"]);
            prdct.PrdctRecDate = Convert.ToDateTime(dr["PrdctRecDate"]);           
            prdct.PrdctCode = dr["PrdctCode"].ToString();
            prdct.PrdctName = dr["PrdctName"].ToString();
            prdct.PrdctCategoryID = Convert.ToInt32(dr["PrdctCategoryID"]);
            prdct.PrdctDetail = dr["PrdctDetail"].ToString();
            prdct.PrdctBuyAmount = Convert.ToDecimal(dr["PrdctBuyAmount"]);
            prdct.PrdctAmount = Convert.ToDecimal(dr["PrdctAmount"]);
            prdct.PrdctGainAmount = Convert.ToDecimal(dr["PrdctGainAmount"]);
            prdct.PrdctKDV = Convert.ToDecimal(dr["PrdctKDV"]);
            prdct.PrdctImgName = dr["PrdctImgName"].ToString();
            prdct.PrdctStock = Convert.ToInt32(dr["PrdctStock"]);
            prdct.PrdctKdvRate = Convert.ToInt32(dr["PrdctKdvRate"]);
            prdct.PrdctDiscount = dr["PrdctDiscount"].ToString();
            prdct.PrdctGroupID = Convert.ToInt32(dr["PrdctGroupID"]);

            // PrdctCodeNew is read like the other columns, so any query feeding this method must
            // return it as well.
            prdct.PrdctCodeNew = dr["PrdctCodeNew"].ToString();
        }

        /// <summary>
        /// Same column-to-property copy as C1ProductsDetails, for SqlDataReader; SQL Server paths
        /// use this one and OLE DB paths use the other, so a new column has to be added to both to
        /// reach every back end.
        /// </summary>
        public static void C1ProductsDetailsSql(C1Products prdct, SqlDataReader dr)
        {
            prdct.ID = Convert.ToInt32(dr["ID"]);
            prdct.PrdctRecDate = Convert.ToDateTime(dr["PrdctRecDate"]);
            prdct.PrdctCode = dr["PrdctCode"].ToString();
            prdct.PrdctName = dr["PrdctName"].ToString();
            prdct.PrdctCategoryID = Convert.ToInt32(dr["PrdctCategoryID"]);
            prdct.PrdctDetail = dr["PrdctDetail"].ToString();
            prdct.PrdctBuyAmount = Convert.ToDecimal(dr["PrdctBuyAmount"]);
            prdct.PrdctAmount = Convert.ToDecimal(dr["PrdctAmount"]);
            prdct.PrdctGainAmount = Convert.ToDecimal(dr["PrdctGainAmount"]);
            prdct.PrdctKDV = Convert.ToDecimal(dr["PrdctKDV"]);
            prdct.PrdctImgName = dr["PrdctImgName"].ToString();
            prdct.PrdctStock = Convert.ToInt32(dr["PrdctStock"]);
            prdct.PrdctKdvRate = Convert.ToInt32(dr["PrdctKdvRate"]);
            prdct.PrdctDiscount = dr["PrdctDiscount"].ToString();
            prdct.PrdctGroupID = Convert.ToInt32(dr["PrdctGroupID"]);

            prdct.PrdctCodeNew = dr["PrdctCodeNew"].ToString();
        }

        #region C1Products Methods - Ekleme / Güncelleme / Silme

        /// <summary>
        /// Inserts one product and returns true when the statement ran without an exception; the ID
        /// is left to the database, and prdct.ID is neither written nor updated afterwards.
        /// </summary>
        public static bool InsertC1Products(C1Products prdct)
        {
            // Starts false and becomes true only after ExecuteNonQuery returns; the number of
            // affected rows is not checked.
            bool durum = false;

            // An empty Tools.CnnStrSql selects OLE DB; any other value, whitespace included,
            // selects SQL Server.
            if (Tools.CnnStrSql != "")
            {
                // A decimal becomes text in the current culture, and any comma is replaced by a
                // point so the quoted literal parses as a number; under a comma-decimal culture
                // 18,50 becomes '18.50', while a point culture leaves the text unchanged.
                string prdctamount = "";
                prdctamount = prdct.PrdctAmount.ToString();
                prdctamount = prdctamount.Replace(",",".");

                string prdctkdv = "";
                prdctkdv = prdct.PrdctKDV.ToString();
                prdctkdv = prdctkdv.Replace(",", ".");

                string prdctbuyamount = "";
                prdctbuyamount = prdct.PrdctBuyAmount.ToString();
                prdctbuyamount = prdctbuyamount.Replace(",", ".");

                string prdctgainamount = "";
                prdctgainamount = prdct.PrdctGainAmount.ToString();
                prdctgainamount = prdctgainamount.Replace(",", ".");

                // Numbers and the record date are spliced into the text, and the six text fields
                // go through parameters; set dateformat dmy makes SQL Server read the quoted date,
                // written in the current culture's default DateTime format, with the day before
                // the month.
                SqlCommand cmd = new SqlCommand("set dateformat dmy insert into C1Products" +
                                                 "(PrdctRecDate,PrdctCode,PrdctName,PrdctCategoryID,PrdctDetail,PrdctBuyAmount,PrdctAmount,PrdctKDV,PrdctImgName,PrdctStock,PrdctKdvRate,PrdctGainAmount,PrdctDiscount,PrdctGroupID,PrdctCodeNew) " +
                                                 "values('" + prdct.PrdctRecDate + "',@PrdctCode,@PrdctName," + prdct.PrdctCategoryID + ",@PrdctDetail,'" + prdctbuyamount + "','" + prdctamount + "','" + prdctkdv + "',@PrdctImgName," + prdct.PrdctStock + "," + prdct.PrdctKdvRate + ",'" + prdctgainamount + "',@PrdctDiscount," + prdct.PrdctGroupID + ",@PrdctCodeNew)", cnnSql);
                // ?? "" sends an empty string for a missing text value rather than passing null to
                // AddWithValue.
                cmd.Parameters.AddWithValue("@PrdctCode", prdct.PrdctCode ?? "");
                cmd.Parameters.AddWithValue("@PrdctName", prdct.PrdctName ?? "");
                cmd.Parameters.AddWithValue("@PrdctDetail", prdct.PrdctDetail ?? "");
                cmd.Parameters.AddWithValue("@PrdctImgName", prdct.PrdctImgName ?? "");
                cmd.Parameters.AddWithValue("@PrdctDiscount", prdct.PrdctDiscount ?? "");
                cmd.Parameters.AddWithValue("@PrdctCodeNew", prdct.PrdctCodeNew ?? "");

                try
                {
                    // cnnSql is shared by every method, so it is opened only when closed, and the
                    // finally block closes it again, so no connection stays open between calls.
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }

                    // Runs the insert once; an exception from the text, a constraint or the
                    // connection lands in the catch below.
                    cmd.ExecuteNonQuery();
                    durum = true;
                }
                catch (Exception ex)
                {
                    durum = false;
                    // The error is shown to the user and swallowed, so the caller sees only false.
                    XtraMessageBox.Show("C1Products_Provider - InsertC1Products Error:\n" + ex.Message);
                }
                finally
                {
                    // Runs on success and failure alike.
                    cnnSql.Close();
                }
            }
            else
            {
                // Inside OLE DB, a connection string without Data.mdb keeps the SQL Server-style
                // text with its dateformat prefix and comma replacement; one containing Data.mdb
                // drops both.
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    string prdctamount = "";
                    prdctamount = prdct.PrdctAmount.ToString();
                    prdctamount = prdctamount.Replace(",", ".");

                    string prdctkdv = "";
                    prdctkdv = prdct.PrdctKDV.ToString();
                    prdctkdv = prdctkdv.Replace(",", ".");

                    string prdctbuyamount = "";
                    prdctbuyamount = prdct.PrdctBuyAmount.ToString();
                    prdctbuyamount = prdctbuyamount.Replace(",", ".");

                    string prdctgainamount = "";
                    prdctgainamount = prdct.PrdctGainAmount.ToString();
                    prdctgainamount = prdctgainamount.Replace(",", ".");

                    // OLE DB ignores parameter names and binds by position, so the six
                    // AddWithValue calls below must stay in the order of the six ? marks: code,
                    // name, detail, image name, discount, new code.
                    OleDbCommand cmd = new OleDbCommand("set dateformat dmy insert into C1Products" +
                                                 "(PrdctRecDate,PrdctCode,PrdctName,PrdctCategoryID,PrdctDetail,PrdctBuyAmount,PrdctAmount,PrdctKDV,PrdctImgName,PrdctStock,PrdctKdvRate,PrdctGainAmount,PrdctDiscount,PrdctGroupID,PrdctCodeNew) " +
                                                 "values('" + prdct.PrdctRecDate + "',?,?," + prdct.PrdctCategoryID + ",?,'" + prdctbuyamount + "','" + prdctamount + "','" + prdctkdv + "',?," + prdct.PrdctStock + "," + prdct.PrdctKdvRate + ",'" + prdctgainamount + "',?," + prdct.PrdctGroupID + ",?)", cnn);
                    cmd.Parameters.AddWithValue("@PrdctCode", prdct.PrdctCode ?? "");
                    cmd.Parameters.AddWithValue("@PrdctName", prdct.PrdctName ?? "");
                    cmd.Parameters.AddWithValue("@PrdctDetail", prdct.PrdctDetail ?? "");
                    cmd.Parameters.AddWithValue("@PrdctImgName", prdct.PrdctImgName ?? "");
                    cmd.Parameters.AddWithValue("@PrdctDiscount", prdct.PrdctDiscount ?? "");
                    cmd.Parameters.AddWithValue("@PrdctCodeNew", prdct.PrdctCodeNew ?? "");
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }

                        cmd.ExecuteNonQuery();
                        durum = true;
                    }
                    catch (Exception ex)
                    {
                        durum = false;
                        XtraMessageBox.Show("C1Products_Provider - InsertC1Products Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    // There is no comma-to-point step here, so the decimal text keeps the current
                    // culture's separator inside the quotes.
                    string prdctamount = "";
                    prdctamount = prdct.PrdctAmount.ToString();

                    string prdctkdv = "";
                    prdctkdv = prdct.PrdctKDV.ToString();

                    string prdctbuyamount = "";
                    prdctbuyamount = prdct.PrdctBuyAmount.ToString();

                    string prdctgainamount = "";
                    prdctgainamount = prdct.PrdctGainAmount.ToString();

                    // The statement has no dateformat prefix; the date is still quoted in the
                    // current culture's format and left to the provider to parse.
                    OleDbCommand cmd = new OleDbCommand("insert into C1Products" +
                                                 "(PrdctRecDate,PrdctCode,PrdctName,PrdctCategoryID,PrdctDetail,PrdctBuyAmount,PrdctAmount,PrdctKDV,PrdctImgName,PrdctStock,PrdctKdvRate,PrdctGainAmount,PrdctDiscount,PrdctGroupID,PrdctCodeNew) " +
                                                 "values('" + prdct.PrdctRecDate + "',?,?," + prdct.PrdctCategoryID + ",?,'" + prdctbuyamount + "','" + prdctamount + "','" + prdctkdv + "',?," + prdct.PrdctStock + "," + prdct.PrdctKdvRate + ",'" + prdctgainamount + "',?," + prdct.PrdctGroupID + ",?)", cnn);
                    cmd.Parameters.AddWithValue("@PrdctCode", prdct.PrdctCode ?? "");
                    cmd.Parameters.AddWithValue("@PrdctName", prdct.PrdctName ?? "");
                    cmd.Parameters.AddWithValue("@PrdctDetail", prdct.PrdctDetail ?? "");
                    cmd.Parameters.AddWithValue("@PrdctImgName", prdct.PrdctImgName ?? "");
                    cmd.Parameters.AddWithValue("@PrdctDiscount", prdct.PrdctDiscount ?? "");
                    cmd.Parameters.AddWithValue("@PrdctCodeNew", prdct.PrdctCodeNew ?? "");
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }

                        cmd.ExecuteNonQuery();
                        durum = true;
                    }
                    catch (Exception ex)
                    {
                        durum = false;
                        XtraMessageBox.Show("C1Products_Provider - InsertC1Products Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }            
            }

            // False on any exception, and also false if none of the branches ran its command.
            return durum;
        } 

        /// <summary>
        /// Overwrites every editable column of the row whose ID equals prdct.ID; neither ID nor
        /// PrdctRecDate is changed.
        /// </summary>
        public static bool UpdateC1Products(C1Products prdct)
        {
            // True means only that no exception occurred; an ID that matches no row updates
            // nothing and still returns true.
            bool durum = false;

            if (Tools.CnnStrSql != "")
            {
                // Same culture-to-point conversion as in InsertC1Products, for the same four
                // decimal fields.
                string prdctamount = "";
                prdctamount = prdct.PrdctAmount.ToString();
                prdctamount = prdctamount.Replace(",", ".");

                string prdctkdv = "";
                prdctkdv = prdct.PrdctKDV.ToString();
                prdctkdv = prdctkdv.Replace(",", ".");

                string prdctbuyamount = "";
                prdctbuyamount = prdct.PrdctBuyAmount.ToString();
                prdctbuyamount = prdctbuyamount.Replace(",", ".");

                string prdctgainamount = "";
                prdctgainamount = prdct.PrdctGainAmount.ToString();
                prdctgainamount = prdctgainamount.Replace(",", ".");

                // The ID goes into the where clause as text; the dateformat prefix stays even
                // though no date is written.
                SqlCommand cmd = new SqlCommand("set dateformat dmy Update C1Products set " +
                                                 "PrdctCode=@PrdctCode,PrdctName=@PrdctName,PrdctCategoryID=" + prdct.PrdctCategoryID +
                                                 ",PrdctDetail=@PrdctDetail,PrdctAmount='" + prdctamount + "',PrdctKDV='" + prdctkdv + "'" +
                                                 ",PrdctImgName=@PrdctImgName,PrdctStock=" + prdct.PrdctStock + ",PrdctKdvRate=" + prdct.PrdctKdvRate +
                                                 ",PrdctBuyAmount='" + prdctbuyamount + "',PrdctGainAmount='" + prdctgainamount + "',PrdctDiscount=@PrdctDiscount,PrdctGroupID="+ prdct.PrdctGroupID +
                                                 ",PrdctCodeNew=@PrdctCodeNew where ID=" + prdct.ID, cnnSql);
                // These names must match the @ markers in the text, because SqlClient binds by
                // name.
                cmd.Parameters.AddWithValue("@PrdctCode", prdct.PrdctCode ?? "");
                cmd.Parameters.AddWithValue("@PrdctName", prdct.PrdctName ?? "");
                cmd.Parameters.AddWithValue("@PrdctDetail", prdct.PrdctDetail ?? "");
                cmd.Parameters.AddWithValue("@PrdctImgName", prdct.PrdctImgName ?? "");
                cmd.Parameters.AddWithValue("@PrdctDiscount", prdct.PrdctDiscount ?? "");
                cmd.Parameters.AddWithValue("@PrdctCodeNew", prdct.PrdctCodeNew ?? "");

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }

                    cmd.ExecuteNonQuery();
                    durum = true;
                }
                catch (Exception ex)
                {
                    durum = false;
                    XtraMessageBox.Show("C1Products_Provider - UpdateC1Products Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    string prdctamount = "";
                    prdctamount = prdct.PrdctAmount.ToString();
                    prdctamount = prdctamount.Replace(",", ".");

                    string prdctkdv = "";
                    prdctkdv = prdct.PrdctKDV.ToString();
                    prdctkdv = prdctkdv.Replace(",", ".");

                    string prdctbuyamount = "";
                    prdctbuyamount = prdct.PrdctBuyAmount.ToString();
                    prdctbuyamount = prdctbuyamount.Replace(",", ".");

                    string prdctgainamount = "";
                    prdctgainamount = prdct.PrdctGainAmount.ToString();
                    prdctgainamount = prdctgainamount.Replace(",", ".");

                    // Binding is positional, so the parameters below follow the ? order: code,
                    // name, detail, image name, discount, new code.
                    OleDbCommand cmd = new OleDbCommand("set dateformat dmy Update C1Products set " +
                                                 "PrdctCode=?,PrdctName=?,PrdctCategoryID=" + prdct.PrdctCategoryID +
                                                 ",PrdctDetail=?,PrdctAmount='" + prdctamount + "',PrdctKDV='" + prdctkdv + "'" +
                                                 ",PrdctImgName=?,PrdctStock=" + prdct.PrdctStock + ",PrdctKdvRate=" + prdct.PrdctKdvRate +
                                                 ",PrdctBuyAmount='" + prdctbuyamount + "',PrdctGainAmount='" + prdctgainamount + "',PrdctDiscount=?,PrdctGroupID=" + prdct.PrdctGroupID +
                                                 ",PrdctCodeNew=? where ID=" + prdct.ID, cnn);
                    cmd.Parameters.AddWithValue("@PrdctCode", prdct.PrdctCode ?? "");
                    cmd.Parameters.AddWithValue("@PrdctName", prdct.PrdctName ?? "");
                    cmd.Parameters.AddWithValue("@PrdctDetail", prdct.PrdctDetail ?? "");
                    cmd.Parameters.AddWithValue("@PrdctImgName", prdct.PrdctImgName ?? "");
                    cmd.Parameters.AddWithValue("@PrdctDiscount", prdct.PrdctDiscount ?? "");
                    cmd.Parameters.AddWithValue("@PrdctCodeNew", prdct.PrdctCodeNew ?? "");

                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }

                        cmd.ExecuteNonQuery();
                        durum = true;
                    }
                    catch (Exception ex)
                    {
                        durum = false;
                        XtraMessageBox.Show("C1Products_Provider - UpdateC1Products Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    // Decimals keep the culture's own separator here, as on the Data.mdb insert
                    // path.
                    string prdctamount = "";
                    prdctamount = prdct.PrdctAmount.ToString();

                    string prdctkdv = "";
                    prdctkdv = prdct.PrdctKDV.ToString();

                    string prdctbuyamount = "";
                    prdctbuyamount = prdct.PrdctBuyAmount.ToString();

                    string prdctgainamount = "";
                    prdctgainamount = prdct.PrdctGainAmount.ToString();

                    // Same update as above without the dateformat prefix.
                    OleDbCommand cmd = new OleDbCommand("Update C1Products set " +
                                                 "PrdctCode=?,PrdctName=?,PrdctCategoryID=" + prdct.PrdctCategoryID +
                                                 ",PrdctDetail=?,PrdctAmount='" + prdctamount + "',PrdctKDV='" + prdctkdv + "'" +
                                                 ",PrdctImgName=?,PrdctStock=" + prdct.PrdctStock + ",PrdctKdvRate=" + prdct.PrdctKdvRate +
                                                 ",PrdctBuyAmount='" + prdctbuyamount + "',PrdctGainAmount='" + prdctgainamount + "',PrdctDiscount=?,PrdctGroupID=" + prdct.PrdctGroupID +
                                                 ",PrdctCodeNew=? where ID=" +  prdct.ID, cnn);
                    cmd.Parameters.AddWithValue("@PrdctCode", prdct.PrdctCode ?? "");
                    cmd.Parameters.AddWithValue("@PrdctName", prdct.PrdctName ?? "");
                    cmd.Parameters.AddWithValue("@PrdctDetail", prdct.PrdctDetail ?? "");
                    cmd.Parameters.AddWithValue("@PrdctImgName", prdct.PrdctImgName ?? "");
                    cmd.Parameters.AddWithValue("@PrdctDiscount", prdct.PrdctDiscount ?? "");
                    cmd.Parameters.AddWithValue("@PrdctCodeNew", prdct.PrdctCodeNew ?? "");
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }

                        cmd.ExecuteNonQuery();
                        durum = true;
                    }
                    catch (Exception ex)
                    {
                        durum = false;
                        XtraMessageBox.Show("C1Products_Provider - UpdateC1Products Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }              
            }

            // The result reflects only whether the statement threw.
            return durum;
        } 

        /// <summary>
        /// Sets PrdctStock to the given absolute value; for example, prdctid 7 and prdctstock 12
        /// give Update C1Products set PrdctStock=12 where ID=7. The caller computes the new level,
        /// because nothing here adds to or subtracts from the stored value.
        /// </summary>
        public static bool UpdateC1ProductsPrdctStock(int prdctid, int prdctstock)
        {
            bool durum = false;

            // Both ids are plain integers spliced into the text, so no parameters are needed on
            // either back end.
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("Update C1Products set " +
                                                 "PrdctStock=" + prdctstock +
                                                 " where ID=" + prdctid, cnnSql);

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }

                    cmd.ExecuteNonQuery();
                    durum = true;
                }
                catch (Exception ex)
                {
                    durum = false;
                    XtraMessageBox.Show("C1Products_Provider - UpdateC1ProductsPrdctStock Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                // There is no Data.mdb split here; the same text is sent to either kind of OLE DB
                // source.
                OleDbCommand cmd = new OleDbCommand("Update C1Products set " +
                                                 "PrdctStock=" + prdctstock + 
                                                 " where ID=" + prdctid, cnn);
                
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }

                    cmd.ExecuteNonQuery();
                    durum = true;
                }
                catch (Exception ex)
                {
                    durum = false;
                    XtraMessageBox.Show("C1Products_Provider - UpdateC1ProductsPrdctStock Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }

            // True even if no row had that ID.
            return durum;
        } 

        /// <summary>
        /// Removes the row with the given ID; true means the statement ran, whether or not a row
        /// matched.
        /// </summary>
        public static bool DeleteC1Products(int id)
        {
            bool durum = false;

            if (Tools.CnnStrSql != "")
            {
                // Rows in other tables that point at this ID are not touched here; whether the
                // database rejects the delete is up to its own constraints, and a rejection shows
                // as a message box and false.
                SqlCommand cmd = new SqlCommand("Delete from C1Products where ID=" + id, cnnSql);

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }

                    cmd.ExecuteNonQuery();
                    durum = true;
                }
                catch (Exception ex)
                {
                    durum = false;
                    XtraMessageBox.Show("C1Products_Provider - DeleteC1Products Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd = new OleDbCommand("Delete from C1Products where ID=" + id, cnn);
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }

                    cmd.ExecuteNonQuery();
                    durum = true;
                }
                catch (Exception ex)
                {
                    durum = false;
                    XtraMessageBox.Show("C1Products_Provider - DeleteC1Products Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }

            return durum;
        }         

        /// <summary>
        /// Returns a DataTable for list display. The SQL Server path and the non-Data.mdb OLE DB
        /// path take whatever columns their sp_GetAllC1Products command returns. The Data.mdb path
        /// joins the category table for ID, code, name, stock, amount, KDV, image name and category
        /// name, newest ID first. An FullImgPath column is added afterwards.
        /// </summary>
        public static DataTable GetAllC1Products()
        {
            DataTable dt = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                // There is no explicit open: DataAdapter.Fill opens a closed connection and closes
                // it again, and with no try block any database error reaches the caller.
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1Products");
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetAllC1Products");
                    OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                    da.Fill(dt);
                }
                else
                {
                    // The inner join leaves out products whose PrdctCategoryID has no matching
                    // C1ProductsCategory row.
                    string strsql = "Select prdct.ID,prdct.PrdctCode,prdct.PrdctName,prdct.PrdctStock,prdct.PrdctAmount,prdct.PrdctKDV,prdct.PrdctImgName,ctg.PrdctCtgName from C1Products prdct inner join C1ProductsCategory ctg on prdct.PrdctCategoryID=ctg.ID order by prdct.ID desc";
                    OleDbCommand cmd = new OleDbCommand(strsql, cnn);
                    OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                    da.Fill(dt);
                }
            }

            if (dt != null)
            {
                // FullImgPath is added only when rows exist, so an empty result has no such
                // column.
                if (dt.Rows.Count > 0)
                {
                    dt.Columns.Add("FullImgPath", System.Type.GetType("System.String"));

                    // Settings are loaded once per call, not per row; if they come back null,
                    // FullImgPath stays DBNull in every row.
                    C1Settings stss = C1Settings_Provider.GetAllC1Settings();

                    if (stss != null)
                    {
                        // Trim drops surrounding spaces from the folder; a backslash is then
                        // always added between folder and file.
                        string ProdPath = stss.ProductImgPath.Trim();

                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // With ProductImgPath "Images " and PrdctImgName "a.jpg" this stores
                            // Images\a.jpg, and an empty image name gives the folder plus a
                            // trailing backslash; the result must carry a PrdctImgName column or
                            // this indexer throws.
                            dt.Rows[i]["FullImgPath"] = ProdPath + "\\" + dt.Rows[i]["PrdctImgName"];
                        }
                    }
                }
            }

            return dt;
        } 

        /// <summary>
        /// Returns only product names, but each row is first mapped in full through the detail
        /// copier, so the rows must carry all sixteen columns, and a NULL in any numeric or date
        /// column turns the whole result into null.
        /// </summary>
        public static List<string> GetAllC1ProductsList()
        {
            List<string> lst = new List<string>();

            if (Tools.CnnStrSql != "")
            {
                // The SQL Server and non-Data.mdb paths share the name sp_GetAllC1ProductsList
                // with GetAllC1ProductsList2.
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1ProductsList");
                SqlDataReader dr = null;

                C1Products prdct = null;

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }

                    dr = cmd.ExecuteReader();

                    // Names are added in the order the command returns rows, and duplicates are
                    // kept.
                    while (dr.Read())
                    {
                        prdct = new C1Products();
                        C1ProductsDetailsSql(prdct, dr);
                        lst.Add(prdct.PrdctName);
                    }
                }
                catch (Exception ex)
                {
                    // On any error the partly filled list is discarded and null is returned, so
                    // callers need a null check as well as an empty check.
                    lst = null;
                    XtraMessageBox.Show("C1Products_Provider - GetAllC1ProductsList Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetAllC1ProductsList");
                    OleDbDataReader dr = null;

                    C1Products prdct = null;

                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }

                        dr = cmd.ExecuteReader();

                        while (dr.Read())
                        {
                            prdct = new C1Products();
                            C1ProductsDetails(prdct, dr);
                            lst.Add(prdct.PrdctName);
                        }
                    }
                    catch (Exception ex)
                    {
                        lst = null;
                        XtraMessageBox.Show("C1Products_Provider - GetAllC1ProductsList Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    // An unordered Select *, so names come back in whatever order the provider
                    // yields.
                    OleDbCommand cmd = new OleDbCommand("Select * from C1Products", cnn);
                    OleDbDataReader dr = null;

                    C1Products prdct = null;

                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }

                        dr = cmd.ExecuteReader();

                        while (dr.Read())
                        {
                            prdct = new C1Products();
                            C1ProductsDetails(prdct, dr);
                            lst.Add(prdct.PrdctName);
                        }
                    }
                    catch (Exception ex)
                    {
                        lst = null;
                        XtraMessageBox.Show("C1Products_Provider - GetAllC1ProductsList Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }            
            }

            return lst;
        }         

        /// <summary>
        /// Same queries as GetAllC1ProductsList, but keeps each mapped C1Products object instead of
        /// only its name.
        /// </summary>
        public static List<C1Products> GetAllC1ProductsList2()
        {
            List<C1Products> lst = new List<C1Products>();

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1ProductsList");
                SqlDataReader dr = null;

                C1Products prdct = null;

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }

                    dr = cmd.ExecuteReader();

                    while (dr.Read())
                    {
                        prdct = new C1Products();
                        C1ProductsDetailsSql(prdct, dr);
                        // Each row gets a new object, so the list never holds the same instance
                        // twice.
                        lst.Add(prdct);
                    }
                }
                catch (Exception ex)
                {
                    // On error null replaces the list, exactly as in GetAllC1ProductsList.
                    lst = null;
                    XtraMessageBox.Show("C1Products_Provider - GetAllC1ProductsList2 Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetAllC1ProductsList");
                    OleDbDataReader dr = null;

                    C1Products prdct = null;

                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }

                        dr = cmd.ExecuteReader();

                        while (dr.Read())
                        {
                            prdct = new C1Products();
                            C1ProductsDetails(prdct, dr);
                            lst.Add(prdct);
                        }
                    }
                    catch (Exception ex)
                    {
                        lst = null;
                        XtraMessageBox.Show("C1Products_Provider - GetAllC1ProductsList2 Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    // Select * satisfies the sixteen columns that C1ProductsDetails reads,
                    // provided the table has them all.
                    OleDbCommand cmd = new OleDbCommand("Select * from C1Products", cnn);
                    OleDbDataReader dr = null;

                    C1Products prdct = null;

                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }

                        dr = cmd.ExecuteReader();

                        while (dr.Read())
                        {
                            prdct = new C1Products();
                            C1ProductsDetails(prdct, dr);
                            lst.Add(prdct);
                        }
                    }
                    catch (Exception ex)
                    {
                        lst = null;
                        XtraMessageBox.Show("C1Products_Provider - GetAllC1ProductsList2 Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }            
            }

            return lst;
        }    
        
        /// <summary>
        /// Same shape and image-path step as GetAllC1Products, limited to ten rows; on the Data.mdb
        /// path these are the ten highest IDs.
        /// </summary>
        public static DataTable GetTop10C1Products()
        {
            DataTable dt = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetTop10C1Products");
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetTop10C1Products");
                    OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                    da.Fill(dt);
                }
                else
                {
                    // TOP 10 combined with order by prdct.ID desc picks the ten newest IDs after
                    // the category join, so products without a category do not count toward the
                    // ten.
                    string strsql = "Select TOP 10 prdct.ID,prdct.PrdctCode,prdct.PrdctName,prdct.PrdctStock,prdct.PrdctAmount,prdct.PrdctKDV,prdct.PrdctImgName,ctg.PrdctCtgName from C1Products prdct inner join C1ProductsCategory ctg on prdct.PrdctCategoryID=ctg.ID order by prdct.ID desc";
                    OleDbCommand cmd = new OleDbCommand(strsql, cnn);
                    OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                    da.Fill(dt);
                }
            }

            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    // As in GetAllC1Products, the column exists only when at least one row came
                    // back.
                    dt.Columns.Add("FullImgPath", System.Type.GetType("System.String"));

                    C1Settings stss = C1Settings_Provider.GetAllC1Settings();

                    if (stss != null)
                    {
                        string ProdPath = stss.ProductImgPath.Trim();

                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            dt.Rows[i]["FullImgPath"] = ProdPath + "\\" + dt.Rows[i]["PrdctImgName"];
                        }
                    }
                }
            }
            
            return dt;
        } 

        /// <summary>
        /// Returns the product with the given ID, or null when no row matches or an error occurs;
        /// if several rows came back, each replaces the previous one and the last wins.
        /// </summary>
        public static C1Products GetC1ProductsByID(int recid)
        {
            C1Products prdct = null;

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1ProductsByID");
                // The parameter is named @id for the SQL Server command; on the OLE DB path below,
                // the name is ignored and only its position counts.
                cmd.Parameters.AddWithValue("@id", recid);
                SqlDataReader dr = null;

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }

                    dr = cmd.ExecuteReader();

                    // A fresh object is built per row, so a later row fully replaces an earlier
                    // one rather than merging with it.
                    while (dr.Read())
                    {
                        prdct = new C1Products();
                        C1ProductsDetailsSql(prdct, dr);
                    }
                }
                catch (Exception ex)
                {
                    prdct = null;
                    XtraMessageBox.Show("C1Products_Provider - GetC1ProductsByID Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetC1ProductsByID");
                    cmd.Parameters.AddWithValue("@id", recid);
                    OleDbDataReader dr = null;

                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }

                        dr = cmd.ExecuteReader();

                        while (dr.Read())
                        {
                            prdct = new C1Products();
                            C1ProductsDetails(prdct, dr);
                        }
                    }
                    catch (Exception ex)
                    {
                        prdct = null;
                        XtraMessageBox.Show("C1Products_Provider - GetC1ProductsByID Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    // The integer ID is spliced into the text, so no parameter is needed.
                    OleDbCommand cmd = new OleDbCommand("Select * from C1Products where ID="+recid, cnn);
                    OleDbDataReader dr = null;

                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }

                        dr = cmd.ExecuteReader();

                        while (dr.Read())
                        {
                            prdct = new C1Products();
                            C1ProductsDetails(prdct, dr);
                        }
                    }
                    catch (Exception ex)
                    {
                        prdct = null;
                        XtraMessageBox.Show("C1Products_Provider - GetC1ProductsByID Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }            
            }

            // Null also when the table was reachable but held no such ID.
            return prdct;
        }      

        /// <summary>
        /// Finds a product by exact PrdctCode; null means no match or an error, and with duplicates
        /// the last row read wins.
        /// </summary>
        public static C1Products GetC1ProductsByPrdctCode(string prcdtcode)
        {
            C1Products prdct = null;

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1ProductsByPrdctCode");
                // Unlike the Data.mdb path, the code is passed here without the ?? ""
                // substitution.
                cmd.Parameters.AddWithValue("@pcode", prcdtcode);
                SqlDataReader dr = null;

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }

                    dr = cmd.ExecuteReader();

                    while (dr.Read())
                    {
                        prdct = new C1Products();
                        C1ProductsDetailsSql(prdct, dr);
                    }
                }
                catch (Exception ex)
                {
                    prdct = null;
                    XtraMessageBox.Show("C1Products_Provider - GetC1ProductsByPrdctCode Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetC1ProductsByPrdctCode");
                    cmd.Parameters.AddWithValue("@pcode", prcdtcode);
                    OleDbDataReader dr = null;

                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }

                        dr = cmd.ExecuteReader();

                        while (dr.Read())
                        {
                            prdct = new C1Products();
                            C1ProductsDetails(prdct, dr);
                        }
                    }
                    catch (Exception ex)
                    {
                        prdct = null;
                        XtraMessageBox.Show("C1Products_Provider - GetC1ProductsByPrdctCode Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    // This is an equality match, so letter case and trailing spaces follow the
                    // database's own comparison rules.
                    OleDbCommand cmd = new OleDbCommand("Select * from C1Products where PrdctCode=?", cnn);
                    cmd.Parameters.AddWithValue("@pcode", prcdtcode ?? "");
                    OleDbDataReader dr = null;

                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }

                        dr = cmd.ExecuteReader();

                        while (dr.Read())
                        {
                            prdct = new C1Products();
                            C1ProductsDetails(prdct, dr);
                        }
                    }
                    catch (Exception ex)
                    {
                        prdct = null;
                        XtraMessageBox.Show("C1Products_Provider - GetC1ProductsByPrdctCode Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }            
            }

            return prdct;
        }  

        /// <summary>
        /// Finds a product by exact PrdctName with the same null, error and last-row-wins rules as
        /// the code lookup.
        /// </summary>
        public static C1Products GetC1ProductsByPrdctName(string prcdtname)
        {
            C1Products prdct = null;

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1ProductsByPrdctName");
                // The parameter is named @pname for the SQL Server command.
                cmd.Parameters.AddWithValue("@pname", prcdtname);
                SqlDataReader dr = null;

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }

                    dr = cmd.ExecuteReader();

                    while (dr.Read())
                    {
                        prdct = new C1Products();
                        C1ProductsDetailsSql(prdct, dr);
                    }
                }
                catch (Exception ex)
                {
                    prdct = null;
                    XtraMessageBox.Show("C1Products_Provider - GetC1ProductsByPrdctName Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetC1ProductsByPrdctName");
                    cmd.Parameters.AddWithValue("@pname", prcdtname);
                    OleDbDataReader dr = null;

                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }

                        dr = cmd.ExecuteReader();

                        while (dr.Read())
                        {
                            prdct = new C1Products();
                            C1ProductsDetails(prdct, dr);
                        }
                    }
                    catch (Exception ex)
                    {
                        prdct = null;
                        XtraMessageBox.Show("C1Products_Provider - GetC1ProductsByPrdctName Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    // A single ? bound by position to the name below.
                    OleDbCommand cmd = new OleDbCommand("Select * from C1Products where PrdctName=?", cnn);
                    cmd.Parameters.AddWithValue("@pname", prcdtname ?? "");
                    OleDbDataReader dr = null;

                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }

                        dr = cmd.ExecuteReader();

                        while (dr.Read())
                        {
                            prdct = new C1Products();
                            C1ProductsDetails(prdct, dr);
                        }
                    }
                    catch (Exception ex)
                    {
                        prdct = null;
                        XtraMessageBox.Show("C1Products_Provider - GetC1ProductsByPrdctName Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }         
            }

            return prdct;
        }    

        /// <summary>
        /// Searches products by a free-text word and returns the same column set as the Data.mdb
        /// list query, with FullImgPath added; there is no try block, so database errors reach the
        /// caller.
        /// </summary>
        public static DataTable SearchC1Products(string sword)
        {
            DataTable dt = new DataTable();

            // Eight LIKE tests share one pattern across code, name, category name, detail, amount,
            // KDV, stock and KDV rate; the numeric columns take part through the database's
            // implicit conversion, and the inner join hides products without a category.
            string strsql = "Select prdct.ID,prdct.PrdctCode,prdct.PrdctName,prdct.PrdctStock,prdct.PrdctAmount,prdct.PrdctKDV,prdct.PrdctImgName,ctg.PrdctCtgName from C1Products prdct inner join C1ProductsCategory ctg on prdct.PrdctCategoryID=ctg.ID where (prdct.PrdctCode Like @sword) OR (prdct.PrdctName Like @sword) OR (ctg.PrdctCtgName Like @sword) OR (prdct.PrdctDetail Like @sword) OR (prdct.PrdctAmount Like @sword) OR (prdct.PrdctKDV Like @sword) OR (prdct.PrdctStock Like @sword) OR (prdct.PrdctKdvRate Like @sword)"; 
            // "ab" becomes "%ab%", which matches anywhere in a value; a null or empty word gives
            // "%%", which matches every non-NULL value, and any % or _ the user types keeps its
            // LIKE meaning.
            string swordpattern = "%" + sword + "%";

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand(strsql, cnnSql);
                // SQL Server accepts one named parameter used in all eight places.
                cmd.Parameters.AddWithValue("@sword", swordpattern);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
            }
            else
            {
                // OLE DB has no named parameters, so each @sword becomes ? and the loop adds one
                // value per mark; the count 8 must equal the number of @sword occurrences in
                // strsql.
                OleDbCommand cmd = new OleDbCommand(strsql.Replace("@sword", "?"), cnn);
                for (int p = 0; p < 8; p++)
                {
                    cmd.Parameters.AddWithValue("@sword" + p, swordpattern);
                }
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(dt);
            }

            
            // Same image-path step as in GetAllC1Products, with the same empty-result rule.
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    dt.Columns.Add("FullImgPath", System.Type.GetType("System.String"));

                    C1Settings stss = C1Settings_Provider.GetAllC1Settings();

                    if (stss != null)
                    {
                        string ProdPath = stss.ProductImgPath.Trim();

                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            dt.Rows[i]["FullImgPath"] = ProdPath + "\\" + dt.Rows[i]["PrdctImgName"];
                        }
                    }
                }
            }

            return dt;
        }  

        /// <summary>
        /// Returns the ID of the last product read in the given category, or 0 when there is none;
        /// a nonzero result means at least one product references that category.
        /// </summary>
        public static int ControlC1ProductsPrdctCategoryID(int prdctctgid)
        {
            int id = 0;

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("Select ID from C1Products where PrdctCategoryID=" + prdctctgid, cnnSql);
                SqlDataReader dr = null;

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }

                    dr = cmd.ExecuteReader();

                    // Every matching row overwrites id, so only the last ID read is kept.
                    while (dr.Read())
                    {
                        id = Convert.ToInt32(dr["ID"]);
                    }
                }
                catch
                {
                    // Errors are swallowed without a message and also give 0, which looks the same
                    // as having no match.
                    id = 0;
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                // Same query for both kinds of OLE DB source; the category id is spliced in as an
                // integer.
                OleDbCommand cmd = new OleDbCommand("Select ID from C1Products where PrdctCategoryID=" + prdctctgid, cnn);
                OleDbDataReader dr = null;

                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }

                    dr = cmd.ExecuteReader();

                    while (dr.Read())
                    {
                        id = Convert.ToInt32(dr["ID"]);
                    }
                }
                catch
                {
                    id = 0;
                }
                finally
                {
                    cnn.Close();
                }
            }          

            return id;
        }

        /// <summary>
        /// Returns every PrdctCodeNew value in descending ID order, so element 0 belongs to the row
        /// with the highest ID; an empty table gives an empty list and an error gives null.
        /// </summary>
        public static List<string> GetLastC1ProductsPrdctCodeNew()
        {
            List<string> lst = new List<string>();

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("Select PrdctCodeNew from C1Products order by ID desc", cnnSql);
                SqlDataReader dr = null;

                string PrdctCodeNew = "";

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }

                    dr = cmd.ExecuteReader();

                    while (dr.Read())
                    {
                        // ToString turns a NULL code into an empty string, which is added rather
                        // than skipped.
                        PrdctCodeNew = dr["PrdctCodeNew"].ToString();
                        lst.Add(PrdctCodeNew);
                    }

                }
                catch (Exception ex)
                {
                    lst = null;
                    XtraMessageBox.Show("C1Products_Provider - GetLastC1ProductsPrdctCodeNew Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;
                // Both branches build the same text, so the Data.mdb test makes no difference
                // here.
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    cmd = new OleDbCommand("Select PrdctCodeNew from C1Products order by ID desc", cnn);
                }
                else
                {
                    cmd = new OleDbCommand("Select PrdctCodeNew from C1Products order by ID desc", cnn);
                }

                OleDbDataReader dr = null;                

                string PrdctCodeNew = "";

                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }

                    dr = cmd.ExecuteReader();

                    while (dr.Read())
                    {
                        PrdctCodeNew = dr["PrdctCodeNew"].ToString();
                        lst.Add(PrdctCodeNew);
                    }

                }
                catch (Exception ex)
                {
                    // The partly read list is replaced by null after the message.
                    lst = null;
                    XtraMessageBox.Show("C1Products_Provider - GetLastC1ProductsPrdctCodeNew Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }

            return lst;

        }

        /// <summary>
        /// Returns the ID of a row whose PrdctCodeNew equals the given code, the last one read if
        /// several match, or 0 when none match or on any error; a nonzero result means the code is
        /// already taken.
        /// </summary>
        public static int ControlC1ProductsPrdctCodeNew(string prdctcode)
        {
            int id = 0;

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("Select * from C1Products where PrdctCodeNew=@pcode", cnnSql);
                // A null code is searched as an empty string.
                cmd.Parameters.AddWithValue("@pcode", prdctcode ?? "");
                SqlDataReader dr = null;

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }

                    dr = cmd.ExecuteReader();

                    while (dr.Read())
                    {
                        id = Convert.ToInt32(dr["ID"]);
                    }
                }
                catch
                {
                    id = 0;
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;
                // Both branches create the same text; the single ? takes the parameter below by
                // position.
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    cmd = new OleDbCommand("Select * from C1Products where PrdctCodeNew=?", cnn);
                }
                else
                {
                    cmd = new OleDbCommand("Select * from C1Products where PrdctCodeNew=?", cnn);
                }
                cmd.Parameters.AddWithValue("@pcode", prdctcode ?? "");
                
                OleDbDataReader dr = null;

                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }

                    dr = cmd.ExecuteReader();

                    while (dr.Read())
                    {
                        id = Convert.ToInt32(dr["ID"]);
                    }
                }
                catch
                {
                    id = 0;
                }
                finally
                {
                    cnn.Close();
                }
            }          

            // 0 doubles as "not found" and "failed"; callers cannot tell the two apart.
            return id;
        }
             
        /// <summary>
        /// Same contract as ControlC1ProductsPrdctCodeNew, but matches PrdctCode, using the
        /// sp_ControlC1ProductsPrdctCode command except on Data.mdb.
        /// </summary>
        public static int ControlC1ProductsPrdctCode(string prdctcode)
        {
            int id = 0;

            if (Tools.CnnStrSql != "")
            {
                // The code is passed as given, without the ?? "" substitution of the Data.mdb
                // branch.
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_ControlC1ProductsPrdctCode");
                cmd.Parameters.AddWithValue("@pcode", prdctcode);
                SqlDataReader dr = null;

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }

                    dr = cmd.ExecuteReader();

                    while (dr.Read())
                    {
                        id = Convert.ToInt32(dr["ID"]);
                    }
                }
                catch
                {
                    id = 0;
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;

                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    cmd = Tools.GiveCommand(cnn, "sp_ControlC1ProductsPrdctCode");
                    cmd.Parameters.AddWithValue("@pcode", prdctcode);
                }
                else
                {
                    // Select * is used only for its ID column here; the rest of each row is
                    // ignored.
                    cmd = new OleDbCommand("Select * from C1Products where PrdctCode=?", cnn);
                    cmd.Parameters.AddWithValue("@pcode", prdctcode ?? "");
                }
                
                OleDbDataReader dr = null;

                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }

                    dr = cmd.ExecuteReader();

                    while (dr.Read())
                    {
                        id = Convert.ToInt32(dr["ID"]);
                    }
                }
                catch
                {
                    // Silent like the other Control methods: no message, just 0.
                    id = 0;
                }
                finally
                {
                    cnn.Close();
                }
            }
          

            return id;
        } 

        /// <summary>
        /// Finds a product by exact PrdctCodeNew with inline queries on every back end; null means
        /// no match or an error, and with duplicates the last row read wins.
        /// </summary>
        public static C1Products GetC1ProductsByPrdctCodeNew(string prcdtcode)
        {
            C1Products prdct = null;

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("Select * from C1Products where PrdctCodeNew=@pcode", cnnSql);
                // A null code is searched as an empty string, so it matches rows whose
                // PrdctCodeNew is empty, not rows where it is NULL.
                cmd.Parameters.AddWithValue("@pcode", prcdtcode ?? "");
                SqlDataReader dr = null;
  
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }

                    dr = cmd.ExecuteReader();

                    while (dr.Read())
                    {
                        prdct = new C1Products();
                        C1ProductsDetailsSql(prdct, dr);
                    }
                }
                catch (Exception ex)
                {
                    prdct = null;
                    XtraMessageBox.Show("C1Products_Provider - GetC1ProductsByPrdctCodeNew Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;
                // The two branches are the same statement, and the one ? is bound by position to
                // the parameter added after the if.
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    cmd = new OleDbCommand("Select * from C1Products where PrdctCodeNew=?", cnn);
                }
                else
                {
                    cmd = new OleDbCommand("Select * from C1Products where PrdctCodeNew=?", cnn);
                }
                cmd.Parameters.AddWithValue("@pcode", prcdtcode ?? "");

                OleDbDataReader dr = null;

                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }

                    dr = cmd.ExecuteReader();

                    while (dr.Read())
                    {
                        prdct = new C1Products();
                        C1ProductsDetails(prdct, dr);
                    }
                }
                catch (Exception ex)
                {
                    prdct = null;
                    XtraMessageBox.Show("C1Products_Provider - GetC1ProductsByPrdctCodeNew Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }

            // Null when no row had the code, or after an error has been shown.
            return prdct;
        }

        #endregion

    }
}
