/*
 * Reads and writes cash entry and exit records in the C1Cashiering table through one of three
 * database routes, chosen again on every call. If Tools.CnnStrSql is non-empty it uses SQL Server
 * through named stored procedures. Otherwise it uses OleDb, calling the same procedure names
 * unless Tools.CnnStr contains "Data.mdb", in which case it sends inline Access-style SQL with
 * #...# date literals. Deletes are soft: rows get CashDel=1 and a deletion time, and the list
 * queries on the inline route filter on CashDel=0. The list methods add a FullImgPath icon column.
 * The private converters turn a user date string into the text each route compares against.
 */
using System;
using AccountingProject.Entity;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data;
using DevExpress.Xpf.Grid;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.Xpf.Charts;

namespace AccountingProject.Facade
{
    /// <summary>
    /// Stateless apart from the two static connections, so every member is static and callers never
    /// create an instance.
    /// </summary>
    public class C1Cashiering_Provider
    {
        /// <summary>
        /// Shared OleDb connection built once from Tools.CnnStr when the type is first used. The
        /// reader and command methods open it only if closed and close it in finally, so it is
        /// closed between calls; the adapter-based list methods leave it as they found it.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        /// <summary>
        /// Shared SQL Server connection built once from Tools.CnnStrSql. It is used only when that
        /// string is non-empty, and the reader and command methods follow the same open-if-closed,
        /// close-in-finally pattern.
        /// </summary>
        public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);

        /// <summary>
        /// Copies the current OleDb reader row into csh by column name, so the query must return
        /// every column read here. ToString turns a DBNull text column into an empty string. The
        /// Convert calls on ID, the two dates, CashAmount, CashDel and the two flags throw if that
        /// column is DBNull. The caller must already have called Read.
        /// </summary>
        public static void C1CashieringDetails(C1Cashiering csh, OleDbDataReader dr)
        {
            csh.ID = Convert.ToInt32(dr["ID"]);
            csh.CashRecDate = Convert.ToDateTime(dr["CashRecDate"]);
            csh.CashInvoiceDate = Convert.ToDateTime(dr["CashInvoiceDate"]);
            csh.CashCstCode = dr["CashCstCode"].ToString();
            csh.CashCstName = dr["CashCstName"].ToString();
            csh.CashAmount = Convert.ToDecimal(dr["CashAmount"]);
            csh.CashExpType = dr["CashExpType"].ToString();
            csh.CashDetails = dr["CashDetails"].ToString();
            csh.CashInvoiceNo = dr["CashInvoiceNo"].ToString();
            csh.CashDel = Convert.ToInt32(dr["CashDel"]);
            // CashDelDate is kept as text because the delete paths store DateTime.Now.ToString()
            // there, and the inline insert stores a single space.
            csh.CashDelDate = dr["CashDelDate"].ToString();
            csh.CashEnter = Convert.ToBoolean(dr["CashEnter"]);
            csh.CashSalesBuy = Convert.ToBoolean(dr["CashSalesBuy"]);
            csh.CashPaymentInstallment = dr["CashPaymentInstallment"].ToString();
            csh.CashPayType = dr["CashPayType"].ToString();
        }

        /// <summary>
        /// SqlDataReader twin of C1CashieringDetails, with the same column list and the same null
        /// behaviour. Keep the two in step when a column is added.
        /// </summary>
        public static void C1CashieringDetailsSql(C1Cashiering csh, SqlDataReader dr)
        {
            csh.ID = Convert.ToInt32(dr["ID"]);
            csh.CashRecDate = Convert.ToDateTime(dr["CashRecDate"]);
            csh.CashInvoiceDate = Convert.ToDateTime(dr["CashInvoiceDate"]);
            csh.CashCstCode = dr["CashCstCode"].ToString();
            csh.CashCstName = dr["CashCstName"].ToString();
            csh.CashAmount = Convert.ToDecimal(dr["CashAmount"]);
            csh.CashExpType = dr["CashExpType"].ToString();
            csh.CashDetails = dr["CashDetails"].ToString();
            csh.CashInvoiceNo = dr["CashInvoiceNo"].ToString();
            csh.CashDel = Convert.ToInt32(dr["CashDel"]);
            csh.CashDelDate = dr["CashDelDate"].ToString();
            csh.CashEnter = Convert.ToBoolean(dr["CashEnter"]);
            csh.CashSalesBuy = Convert.ToBoolean(dr["CashSalesBuy"]);
            csh.CashPaymentInstallment = dr["CashPaymentInstallment"].ToString();
            csh.CashPayType = dr["CashPayType"].ToString();
        }

        /// <summary>
        /// Turns a day.month.year string into an Access date literal at the start of that day,
        /// swapping day and month into month/day order. For example "05.03.2024" splits into
        /// ["05","03","2024"] and gives "# 03/05/2024 00:00:00 #". Input with fewer than three
        /// dot-separated parts throws IndexOutOfRangeException.
        /// </summary>
        private static string ConvertAccessDateFormat(string trh)
        {
            string[] d = trh.Split('.');
            // The result is pasted straight into query text by the callers, so its exact shape,
            // including the # delimiters, is what the Access engine parses.
            string s = "# " + d[1] + "/"+d[0]+"/"+d[2] + " 00:00:00 #";
            return s;
        }

        /// <summary>
        /// Same split and swap as ConvertAccessDateFormat, but it targets the last second of the
        /// day. "05.03.2024" gives "# 03/05/2024 23:59:59 #", which lets an upper bound include the
        /// whole end date.
        /// </summary>
        private static string ConvertAccessDateFormatSmall(string trh)
        {
            string[] d = trh.Split('.');
            string s = "# " + d[1] + "/" + d[0] + "/" + d[2] + " 23:59:59 #";
            return s;
        }

        /// <summary>
        /// Parses trh with the current culture and writes it back as dd.MM.yyyy plus " 00:00:00".
        /// Under a day-first culture, "5.3.2024" becomes "05.03.2024 00:00:00". Text that cannot be
        /// parsed throws FormatException, and no caller catches it.
        /// </summary>
        private static string ConvertSqlDateFormat(string trh)
        {
            string d = Convert.ToDateTime(trh).ToString("dd.MM.yyyy");
            string s = d + " 00:00:00";
            return s;
        }

        /// <summary>
        /// End-of-day counterpart of ConvertSqlDateFormat. It produces, for example, "05.03.2024
        /// 23:59:59 ", including the trailing space, and is used as the upper bound of date ranges.
        /// </summary>
        private static string ConvertSqlDateFormatSmall(string trh)
        {
            string d = Convert.ToDateTime(trh).ToString("dd.MM.yyyy");
            string s = d + " 23:59:59 ";
            return s;
        }

        /// <summary>
        /// Adds one record and returns true only if ExecuteNonQuery ran without an exception. A
        /// failure is shown in a message box and reported as false rather than thrown. The SQL
        /// Server and procedure routes pass all twelve values by name. The inline Access route also
        /// fixes CashDel at 0 and CashDelDate at a single space in the statement text.
        /// </summary>
        public static bool InsertC1Cashiering(C1Cashiering csh)
        {
            bool sonuc = false;

            if (Tools.CnnStrSql != "")
            {
                string amnt = "";
                // CashAmount.ToString follows the current culture, so under a comma-decimal
                // culture 1234.5m prints as "1234,5". The replace makes it "1234.5" before the
                // amount is sent as text.
                amnt = csh.CashAmount.ToString();
                amnt = amnt.Replace(",", ".");
                // Parameter names must match those declared by sp_InsertC1Cashiering, which reads
                // them by name. The order of these calls is therefore not significant here.
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_InsertC1Cashiering");
                cmd.Parameters.AddWithValue("@cstcode", csh.CashCstCode);
                cmd.Parameters.AddWithValue("@cstname", csh.CashCstName);
                cmd.Parameters.AddWithValue("@cashextype", csh.CashExpType);
                cmd.Parameters.AddWithValue("@cashdetails", csh.CashDetails);
                cmd.Parameters.AddWithValue("@cashinvno", csh.CashInvoiceNo);
                cmd.Parameters.AddWithValue("@cshpayins", csh.CashPaymentInstallment);
                cmd.Parameters.AddWithValue("@cashpaytype", csh.CashPayType);
                cmd.Parameters.AddWithValue("@cashrecdate", csh.CashRecDate);
                cmd.Parameters.AddWithValue("@cashinvdate", csh.CashInvoiceDate);
                cmd.Parameters.AddWithValue("@cashamnt", amnt);
                cmd.Parameters.AddWithValue("@cshenter", csh.CashEnter);
                cmd.Parameters.AddWithValue("@cshslsbyg", csh.CashSalesBuy);

                // The connection is opened only if closed and is always closed in finally, even
                // after a failure. This leaves the shared connection closed for the next call.
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    cmd.ExecuteNonQuery();
                    sonuc = true;
                }
                catch (Exception ex)
                {
                    sonuc = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Cashiering_Provider - InsertC1Cashiering Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd = null;
                // Any OleDb connection string that does not name the Data.mdb file is treated as a
                // provider that can run the stored procedures. Only Data.mdb gets the hand-written
                // statements.
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    string amnt = "";
                    amnt = csh.CashAmount.ToString();
                    amnt = amnt.Replace(",", ".");
                    cmd = Tools.GiveCommand(cnn, "sp_InsertC1Cashiering");
                    cmd.Parameters.AddWithValue("@cstcode", csh.CashCstCode);
                    cmd.Parameters.AddWithValue("@cstname", csh.CashCstName);
                    cmd.Parameters.AddWithValue("@cashextype", csh.CashExpType);
                    cmd.Parameters.AddWithValue("@cashdetails", csh.CashDetails);
                    cmd.Parameters.AddWithValue("@cashinvno", csh.CashInvoiceNo);
                    cmd.Parameters.AddWithValue("@cshpayins", csh.CashPaymentInstallment);
                    cmd.Parameters.AddWithValue("@cashpaytype", csh.CashPayType);
                    cmd.Parameters.AddWithValue("@cashrecdate", csh.CashRecDate);
                    cmd.Parameters.AddWithValue("@cashinvdate", csh.CashInvoiceDate);
                    cmd.Parameters.AddWithValue("@cashamnt", amnt);
                    cmd.Parameters.AddWithValue("@cshenter", csh.CashEnter);
                    cmd.Parameters.AddWithValue("@cshslsbyg", csh.CashSalesBuy);
                }
                else
                {
                    // Here the amount keeps the culture-formatted text with no comma replacement,
                    // so the provider converts it into the CashAmount column.
                    string amnt = "";
                    amnt = csh.CashAmount.ToString();
                    // OleDb binds ? placeholders by position, not by the names given to
                    // AddWithValue. The parameters below must therefore be added in exactly the
                    // order of the column list, skipping the two literal values CashDel and
                    // CashDelDate. Reordering either the columns or the AddWithValue calls
                    // silently stores values in the wrong columns.
                    cmd = new OleDbCommand("insert into C1Cashiering(CashRecDate,CashCstCode,CashCstName,CashAmount,CashExpType,CashDetails,CashInvoiceNo,CashDel,CashDelDate,CashInvoiceDate,CashEnter,CashSalesBuy,CashPaymentInstallment,CashPayType) values(?,?,?,?,?,?,?,0,' ',?,?,?,?,?)", cnn);
                    // Dates are sent as text from DateTime.ToString in the current culture, and
                    // the database parses them into the date column.
                    cmd.Parameters.AddWithValue("@cashrecdate", csh.CashRecDate.ToString());
                    // The null-coalescing to "" keeps AddWithValue from receiving null, which
                    // would leave the parameter without a value.
                    cmd.Parameters.AddWithValue("@cstcode", csh.CashCstCode ?? "");
                    cmd.Parameters.AddWithValue("@cstname", csh.CashCstName ?? "");
                    cmd.Parameters.AddWithValue("@cashamnt", amnt);
                    cmd.Parameters.AddWithValue("@cashextype", csh.CashExpType ?? "");
                    cmd.Parameters.AddWithValue("@cashdetails", csh.CashDetails ?? "");
                    cmd.Parameters.AddWithValue("@cashinvno", csh.CashInvoiceNo ?? "");
                    cmd.Parameters.AddWithValue("@cashinvdate", csh.CashInvoiceDate.ToString());
                    cmd.Parameters.AddWithValue("@cshenter", csh.CashEnter);
                    cmd.Parameters.AddWithValue("@cshslsbyg", csh.CashSalesBuy);
                    cmd.Parameters.AddWithValue("@cshpayins", csh.CashPaymentInstallment ?? "");
                    cmd.Parameters.AddWithValue("@cashpaytype", csh.CashPayType ?? "");
                }

                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    cmd.ExecuteNonQuery();
                    sonuc = true;
                }
                catch (Exception ex)
                {
                    sonuc = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Cashiering_Provider - InsertC1Cashiering Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }

            return sonuc;
        }

        /// <summary>
        /// Rewrites an existing record chosen by csh.ID and returns true if no exception occurred.
        /// The return value does not confirm that a matching row existed. CashRecDate, CashEnter,
        /// CashSalesBuy and CashPaymentInstallment are not passed on any route, so this update does
        /// not change those fields.
        /// </summary>
        public static bool UpdateC1Cashiering(C1Cashiering csh)
        {
            bool sonuc = false;

            if (Tools.CnnStrSql != "")
            {
                string amnt = "";
                amnt = csh.CashAmount.ToString();
                amnt = amnt.Replace(",", ".");
                // Named parameters for sp_UpdateC1Cashiering, with the amount normalised to a dot
                // decimal separator as in the insert.
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_UpdateC1Cashiering");
                cmd.Parameters.AddWithValue("@cstcode", csh.CashCstCode);
                cmd.Parameters.AddWithValue("@cstname", csh.CashCstName);
                cmd.Parameters.AddWithValue("@cashextype", csh.CashExpType);
                cmd.Parameters.AddWithValue("@cashdetails", csh.CashDetails);
                cmd.Parameters.AddWithValue("@cashinvno", csh.CashInvoiceNo);
                cmd.Parameters.AddWithValue("@cashpaytype", csh.CashPayType);
                cmd.Parameters.AddWithValue("@cashinvdate", csh.CashInvoiceDate);
                cmd.Parameters.AddWithValue("@cashamnt", amnt);
                cmd.Parameters.AddWithValue("@id", csh.ID);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    cmd.ExecuteNonQuery();
                    sonuc = true;
                }
                catch (Exception ex)
                {
                    sonuc = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Cashiering_Provider - UpdateC1Cashiering Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd = null;
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    string amnt = "";
                    amnt = csh.CashAmount.ToString();
                    amnt = amnt.Replace(",", ".");
                    cmd = Tools.GiveCommand(cnn, "sp_UpdateC1Cashiering");
                    cmd.Parameters.AddWithValue("@cstcode", csh.CashCstCode);
                    cmd.Parameters.AddWithValue("@cstname", csh.CashCstName);
                    cmd.Parameters.AddWithValue("@cashextype", csh.CashExpType);
                    cmd.Parameters.AddWithValue("@cashdetails", csh.CashDetails);
                    cmd.Parameters.AddWithValue("@cashinvno", csh.CashInvoiceNo);
                    cmd.Parameters.AddWithValue("@cashpaytype", csh.CashPayType);
                    cmd.Parameters.AddWithValue("@cashinvdate", csh.CashInvoiceDate);
                    cmd.Parameters.AddWithValue("@cashamnt", amnt);
                    cmd.Parameters.AddWithValue("@id", csh.ID);
                }
                else
                {
                    string amnt = "";
                    amnt = csh.CashAmount.ToString();
                    // SET order defines placeholder order: code, amount, type, details, invoice
                    // number, invoice date, customer name, pay type. The AddWithValue calls below
                    // follow that order. The statement also forces CashDel back to 0 and clears
                    // CashDelDate, so updating a soft-deleted row makes it visible again. The
                    // integer ID is appended into the WHERE text rather than bound.
                    cmd = new OleDbCommand("Update C1Cashiering set CashCstCode=?,CashAmount=?,CashExpType=?,CashDetails=?,CashInvoiceNo=?,CashDel=0,CashDelDate='',CashInvoiceDate=?,CashCstName=?,CashPayType=? where ID=" + csh.ID, cnn);
                    cmd.Parameters.AddWithValue("@cstcode", csh.CashCstCode ?? "");
                    cmd.Parameters.AddWithValue("@cashamnt", amnt);
                    cmd.Parameters.AddWithValue("@cashextype", csh.CashExpType ?? "");
                    cmd.Parameters.AddWithValue("@cashdetails", csh.CashDetails ?? "");
                    cmd.Parameters.AddWithValue("@cashinvno", csh.CashInvoiceNo ?? "");
                    cmd.Parameters.AddWithValue("@cashinvdate", csh.CashInvoiceDate.ToString());
                    cmd.Parameters.AddWithValue("@cstname", csh.CashCstName ?? "");
                    cmd.Parameters.AddWithValue("@cashpaytype", csh.CashPayType ?? "");
                }

                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    cmd.ExecuteNonQuery();
                    sonuc = true;
                }
                catch (Exception ex)
                {
                    sonuc = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Cashiering_Provider - UpdateC1Cashiering Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }


            return sonuc;
        }

        /// <summary>
        /// Soft-deletes the record with the given ID and returns true if the command ran without an
        /// exception. The row is kept but marked, which is why the list queries filter on
        /// CashDel=0.
        /// </summary>
        public static bool DeleteC1Cashiering(int id)
        {
            bool sonuc = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_DeleteC1Cashiering");
                // The deletion time is sent as DateTime.Now text in the current culture, matching
                // the string type of CashDelDate.
                cmd.Parameters.AddWithValue("@cashdeldate", System.DateTime.Now.ToString());
                cmd.Parameters.AddWithValue("@id", id);

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    cmd.ExecuteNonQuery();
                    sonuc = true;
                }
                catch (Exception ex)
                {
                    sonuc = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Cashiering_Provider - DeleteC1Cashiering Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd = null;
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = Tools.GiveCommand(cnn, "sp_DeleteC1Cashiering");
                    cmd.Parameters.AddWithValue("@cashdeldate", System.DateTime.Now.ToString());
                    cmd.Parameters.AddWithValue("@id", id);
                }
                else
                {
                    // Marks the row deleted by setting CashDel=1 and writing the current time,
                    // formatted by the current culture, into CashDelDate. No row is removed.
                    cmd = new OleDbCommand("Update C1Cashiering set CashDel=1 ,CashDelDate='" + System.DateTime.Now.ToString() + "' where ID=" + id, cnn);
                }


                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    cmd.ExecuteNonQuery();
                    sonuc = true;
                }
                catch (Exception ex)
                {
                    sonuc = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Cashiering_Provider - DeleteC1Cashiering Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }

            return sonuc;
        }

        /// <summary>
        /// Soft-deletes every record whose CashPaymentInstallment equals cshpayins, so all rows
        /// sharing one installment value are marked together. An empty or null value (null becomes
        /// "" on the inline route) matches rows stored with an empty installment.
        /// </summary>
        public static bool DeleteC1CashieringByCashPaymentInstallment(string cshpayins)
        {
            bool sonuc = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_DeleteC1CashieringByCashPaymentInstallment");
                cmd.Parameters.AddWithValue("@cshpayins", cshpayins);
                cmd.Parameters.AddWithValue("@cashdeldate", System.DateTime.Now.ToString());

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    cmd.ExecuteNonQuery();
                    sonuc = true;
                }
                catch (Exception ex)
                {
                    sonuc = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Cashiering_Provider - DeleteC1CashieringByCashPaymentInstallment Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd = null;
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = Tools.GiveCommand(cnn, "sp_DeleteC1CashieringByCashPaymentInstallment");
                    cmd.Parameters.AddWithValue("@cshpayins", cshpayins);
                    cmd.Parameters.AddWithValue("@cashdeldate", System.DateTime.Now.ToString());
                }
                else
                {
                    // The deletion time is written into the statement text, and the installment
                    // value is the single bound ? parameter.
                    cmd = new OleDbCommand("Update C1Cashiering set CashDel=1 ,CashDelDate='" + System.DateTime.Now.ToString() + "' where CashPaymentInstallment=?", cnn);
                    cmd.Parameters.AddWithValue("@cshpayins", cshpayins ?? "");
                }


                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    cmd.ExecuteNonQuery();
                    sonuc = true;
                }
                catch (Exception ex)
                {
                    sonuc = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Cashiering_Provider - DeleteC1CashieringByCashPaymentInstallment Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }

            return sonuc;
        }

        /// <summary>
        /// Loads one record by ID and returns null if none is found. On an error it shows a message
        /// box and also returns null, so callers cannot tell "not found" from "failed". The inline
        /// route does not filter on CashDel, so a soft-deleted row is still returned.
        /// </summary>
        public static C1Cashiering GetC1CashieringByID(int recid)
        {
            C1Cashiering csh = null;

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1CashieringByID");
                cmd.Parameters.AddWithValue("@id", recid);
                SqlDataReader dr = null;

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    dr = cmd.ExecuteReader();
                    // Each row read replaces csh, so if several rows come back the last one wins.
                    // If no row comes back, csh stays null.
                    while (dr.Read())
                    {
                        csh = new C1Cashiering();
                        C1CashieringDetailsSql(csh, dr);
                    }
                }
                catch (Exception ex)
                {

                    // Clears any record built before the exception, so a failure never returns a
                    // half-filled object.
                    csh = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Cashiering_Provider - GetC1CashieringByID Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd = null;
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1CashieringByID");
                    cmd.Parameters.AddWithValue("@id", recid);
                }
                else
                {
                    // The integer ID is concatenated into the SQL text. Because recid is an int,
                    // the text can only hold digits and a sign.
                    cmd = new OleDbCommand("Select * from C1Cashiering where ID=" + recid, cnn);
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
                        csh = new C1Cashiering();
                        C1CashieringDetails(csh, dr);
                    }
                }
                catch (Exception ex)
                {

                    csh = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Cashiering_Provider - GetC1CashieringByID Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }

            return csh;
        }

        /// <summary>
        /// Returns the non-deleted records for one customer code as a DataTable for display, newest
        /// receipt date first on the inline route. Unlike the insert, update and delete methods,
        /// these Fill calls are not wrapped in try/catch, so database errors propagate to the
        /// caller instead of showing a message box.
        /// </summary>
        public static DataTable GetC1CashieringByCashCstCode(string cstcode)
        {

            DataTable csh = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1CashieringByCashCstCode");
                cmd.Parameters.AddWithValue("@cstcode", cstcode);
                // DataAdapter.Fill opens a closed connection itself and closes it again
                // afterwards, so no explicit Open or Close is needed here.
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(csh);

            }
            else
            {
                OleDbCommand cmd = null;
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                     cmd = Tools.GiveCommand(cnn, "sp_GetC1CashieringByCashCstCode");
                     cmd.Parameters.AddWithValue("@cstcode", cstcode);
                }
                else
                {
                    // Parameterised with a single positional ?. A null code becomes "", which
                    // matches only rows with an empty CashCstCode.
                    cmd = new OleDbCommand("Select * from C1Cashiering where CashDel=0 and CashCstCode=? order by CashRecDate desc", cnn);
                    cmd.Parameters.AddWithValue("@cstcode", cstcode ?? "");
                }
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(csh);
            }

            if (csh != null)
            {
                // The FullImgPath column is added only when rows exist, so an empty result has no
                // such column. Grid bindings must tolerate its absence.
                if (csh.Rows.Count > 0)
                {
                    csh.Columns.Add("FullImgPath", System.Type.GetType("System.String"));

                    // Icon files are resolved against the folder holding the running executable,
                    // not the working directory.
                    string s = Path.Combine(Application.StartupPath, "Icon\\");

                    for (int i = 0; i < csh.Rows.Count; i++)
                    {
                        // A bool column's text is "True" or "False", and only "True" contains
                        // "ue". Entries therefore get enter.png and everything else, including a
                        // value stored as the number 1, gets exit.png.
                        if (csh.Rows[i]["CashEnter"].ToString().Contains("ue"))
                            csh.Rows[i]["FullImgPath"] = s + "\\enter.png";
                        else
                            csh.Rows[i]["FullImgPath"] = s + "\\exit.png";
                    }
                }
            }

            return csh;
        }

        /// <summary>
        /// Returns the 20 most recently inserted non-deleted records, ranked by descending ID on
        /// the inline route, each with the same FullImgPath icon column as the other list methods.
        /// </summary>
        public static DataTable GetTop20C1Cashiering()
        {

            DataTable csh = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetTop20C1Cashiering");
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(csh);

            }
            else
            {
                OleDbCommand cmd = null;
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetTop20C1Cashiering");
                }
                else
                {
                    // Access TOP 20 can return more than 20 rows if several rows tie on the last
                    // ID. That cannot happen here as long as ID values are distinct.
                    cmd = new OleDbCommand("Select  TOP 20 * from C1Cashiering where CashDel=0 order by ID desc", cnn);
                }
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(csh);
            }

            if (csh != null)
            {
                if (csh.Rows.Count > 0)
                {
                    csh.Columns.Add("FullImgPath", System.Type.GetType("System.String"));

                    string s = Path.Combine(Application.StartupPath, "Icon\\");

                    for (int i = 0; i < csh.Rows.Count; i++)
                    {
                        if (csh.Rows[i]["CashEnter"].ToString().Contains("ue"))
                            csh.Rows[i]["FullImgPath"] = s + "\\enter.png";
                        else
                            csh.Rows[i]["FullImgPath"] = s + "\\exit.png";
                    }
                }
            }

            return csh;
        }

        /// <summary>
        /// Returns non-deleted records whose invoice date is on or after the start of the given
        /// day, newest ID first. The date string takes the day.month.year form expected by the
        /// converters, for example "05.03.2024".
        /// </summary>
        public static DataTable GetC1CashieringByCashInvoiceDate(string cshinvdate)
        {

            DataTable csh = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                // The SQL Server and procedure routes receive the date as text in dd.MM.yyyy
                // 00:00:00 form, and the procedure is left to interpret it.
                string trh = ConvertSqlDateFormat(cshinvdate);
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1CashieringByCashInvoiceDate");
                cmd.Parameters.AddWithValue("@trh", trh);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(csh);

            }
            else 

            {
                OleDbCommand cmd = null;
                string trh = "";
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    trh = ConvertSqlDateFormat(cshinvdate);
                     cmd = Tools.GiveCommand(cnn, "sp_GetC1CashieringByCashInvoiceDate");
                     cmd.Parameters.AddWithValue("@trh", trh);
                }
                else
                {
                    // On the inline route the literal is pasted into the query, giving for
                    // "05.03.2024" the condition CashInvoiceDate >= # 03/05/2024 00:00:00 #.
                    trh = ConvertAccessDateFormat(cshinvdate);
                    cmd = new OleDbCommand("Select * from C1Cashiering where CashDel=0 and CashInvoiceDate >= " + trh + " order by ID desc", cnn);
                }
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(csh);
            }

            if (csh != null)
            {
                if (csh.Rows.Count > 0)
                {
                    csh.Columns.Add("FullImgPath", System.Type.GetType("System.String"));

                    string s = Path.Combine(Application.StartupPath, "Icon\\");

                    for (int i = 0; i < csh.Rows.Count; i++)
                    {
                        if (csh.Rows[i]["CashEnter"].ToString().Contains("ue"))
                            csh.Rows[i]["FullImgPath"] = s + "\\enter.png";
                        else
                            csh.Rows[i]["FullImgPath"] = s + "\\exit.png";
                    }
                }
            }

            return csh;
        }

        /// <summary>
        /// Returns non-deleted records whose invoice date is strictly before the last second of the
        /// given day. The result therefore includes everything up to and including that day, except
        /// a time of exactly 23:59:59.
        /// </summary>
        public static DataTable GetC1CashieringByCashInvoiceDateSmall(string cshinvdate)
        {

            DataTable csh = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                string trh = ConvertSqlDateFormatSmall(cshinvdate);
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1CashieringByCashInvoiceDateSmall");
                cmd.Parameters.AddWithValue("@trh", trh);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(csh);

            }
            else
            {
                OleDbCommand cmd = null;
                string trh = "";
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    trh = ConvertSqlDateFormatSmall(cshinvdate);
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1CashieringByCashInvoiceDateSmall");
                    cmd.Parameters.AddWithValue("@trh", trh);
                }
                else
                {
                    trh = ConvertAccessDateFormatSmall(cshinvdate);
                    // For "05.03.2024" the condition becomes CashInvoiceDate < # 03/05/2024
                    // 23:59:59 #, the mirror of the from-date query above.
                    cmd = new OleDbCommand("Select * from C1Cashiering where CashDel=0 and CashInvoiceDate < " + trh + " order by ID desc", cnn);
                }

                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(csh);
            }

            if (csh != null)
            {
                if (csh.Rows.Count > 0)
                {
                    csh.Columns.Add("FullImgPath", System.Type.GetType("System.String"));

                    string s = Path.Combine(Application.StartupPath, "Icon\\");

                    for (int i = 0; i < csh.Rows.Count; i++)
                    {
                        if (csh.Rows[i]["CashEnter"].ToString().Contains("ue"))
                            csh.Rows[i]["FullImgPath"] = s + "\\enter.png";
                        else
                            csh.Rows[i]["FullImgPath"] = s + "\\exit.png";
                    }
                }
            }

            return csh;
        }

        /// <summary>
        /// Returns non-deleted records with invoice dates from the start of begindate to the last
        /// second of enddate. For example, "01.03.2024" to "31.03.2024" covers the whole of March.
        /// If begindate is later than enddate, the range is empty.
        /// </summary>
        public static DataTable GetC1CashieringByCashInvoiceDateBetween(string begindate, string enddate)
        {

            DataTable csh = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                string btrh = ConvertSqlDateFormat(begindate);
                string etrh = ConvertSqlDateFormatSmall(enddate);
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1CashieringByCashInvoiceDateBetween");
                cmd.Parameters.AddWithValue("@btrh", btrh);
                cmd.Parameters.AddWithValue("@etrh", etrh);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(csh);

            }
            else
            {
                OleDbCommand cmd = null;
                string btrh = "";
                string etrh = "";
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    btrh = ConvertSqlDateFormat(begindate);
                    etrh = ConvertSqlDateFormatSmall(enddate);
                     cmd = Tools.GiveCommand(cnn, "sp_GetC1CashieringByCashInvoiceDateBetween");
                     cmd.Parameters.AddWithValue("@btrh", btrh);
                     cmd.Parameters.AddWithValue("@etrh", etrh);
                }
                else
                {
                    btrh = ConvertAccessDateFormat(begindate);
                    etrh = ConvertAccessDateFormatSmall(enddate);
                    // Access BETWEEN includes both ends, so rows stamped exactly at 00:00:00 on
                    // the first day or 23:59:59 on the last day are included.
                    cmd = new OleDbCommand("Select * from C1Cashiering where CashDel=0 and CashInvoiceDate between " + btrh + " and " + etrh + " order by ID desc", cnn);
                }

                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(csh);
            }

            if (csh != null)
            {
                if (csh.Rows.Count > 0)
                {
                    csh.Columns.Add("FullImgPath", System.Type.GetType("System.String"));

                    string s = Path.Combine(Application.StartupPath, "Icon\\");

                    for (int i = 0; i < csh.Rows.Count; i++)
                    {
                        if (csh.Rows[i]["CashEnter"].ToString().Contains("ue"))
                            csh.Rows[i]["FullImgPath"] = s + "\\enter.png";
                        else
                            csh.Rows[i]["FullImgPath"] = s + "\\exit.png";
                    }
                }
            }

            return csh;
        }

        /// <summary>
        /// Returns all non-deleted entry records (CashEnter true on the inline route), newest ID
        /// first. Because every row is an entry there, the icon loop below sets enter.png
        /// throughout.
        /// </summary>
        public static DataTable GetAllC1CashieringEnter()
        {

            DataTable mk = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1CashieringEnter");
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(mk);
            }
            else
            {
                OleDbCommand cmd = null;
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                     cmd = Tools.GiveCommand(cnn, "sp_GetAllC1CashieringEnter");
                }
                else
                {
                    // CashEnter=true is Access boolean syntax. The SQL Server route relies on the
                    // stored procedure for the same filter.
                    cmd = new OleDbCommand("Select * from C1Cashiering where CashDel=0 and CashEnter=true order by ID desc", cnn);
                }
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(mk);
            }

            if (mk != null)
            {
                if (mk.Rows.Count > 0)
                {
                    mk.Columns.Add("FullImgPath", System.Type.GetType("System.String"));

                    string s = Path.Combine(Application.StartupPath, "Icon\\");

                    for (int i = 0; i < mk.Rows.Count; i++)
                    {
                        if (mk.Rows[i]["CashEnter"].ToString().Contains("ue"))
                            mk.Rows[i]["FullImgPath"] = s + "\\enter.png";
                        else
                            mk.Rows[i]["FullImgPath"] = s + "\\exit.png";
                    }
                }
            }

            return mk;
        }

        /// <summary>
        /// Exit counterpart of GetAllC1CashieringEnter. It returns non-deleted records with
        /// CashEnter false, newest first, and they all get exit.png on the inline route.
        /// </summary>
        public static DataTable GetAllC1CashieringExit()
        {

            DataTable mk = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1CashieringExit");
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(mk);
            }
            else
            {
                OleDbCommand cmd = null;
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                     cmd = Tools.GiveCommand(cnn, "sp_GetAllC1CashieringExit");
                }
                else
                {
                    cmd = new OleDbCommand("Select * from C1Cashiering where CashDel=0 and CashEnter=false order by ID desc", cnn);
                }
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(mk);
            }

            if (mk != null)
            {
                if (mk.Rows.Count > 0)
                {
                    mk.Columns.Add("FullImgPath", System.Type.GetType("System.String"));

                    string s = Path.Combine(Application.StartupPath, "Icon\\");

                    for (int i = 0; i < mk.Rows.Count; i++)
                    {
                        if (mk.Rows[i]["CashEnter"].ToString().Contains("ue"))
                            mk.Rows[i]["FullImgPath"] = s + "\\enter.png";
                        else
                            mk.Rows[i]["FullImgPath"] = s + "\\exit.png";
                    }
                }
            }

            return mk;
        }

        /// <summary>
        /// Returns only the CashAmount column of every non-deleted entry record on the inline
        /// route, with no ordering and no icon column. Callers get raw amounts to total themselves.
        /// </summary>
        public static DataTable GetC1CashieringCashEnterTrue()
        {

            DataTable csh = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1CashieringCashEnterTrue");
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(csh);
            }
            else
            {
                OleDbCommand cmd = null;
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1CashieringCashEnterTrue");
                }
                else
                {
                    // Selecting only CashAmount keeps the table small. A caller must not expect
                    // other columns from this route.
                    cmd = new OleDbCommand("Select CashAmount from C1Cashiering where CashDel=0 and CashEnter=true", cnn);
                }
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(csh);
            }

            return csh;
        }

        /// <summary>
        /// Overload that also limits entries to invoice dates on or after the start of cshinvdate.
        /// It uses the procedure name sp_GetC1CashieringCashEnterTrueDate, which is distinct from
        /// the parameterless overload.
        /// </summary>
        public static DataTable GetC1CashieringCashEnterTrue(string cshinvdate)
        {

            DataTable csh = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                string trh = ConvertSqlDateFormat(cshinvdate);
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1CashieringCashEnterTrueDate");
                cmd.Parameters.AddWithValue("@trh", trh);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(csh);
            }
            else
            {
                OleDbCommand cmd = null;
                string trh = "";
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    trh = ConvertSqlDateFormat(cshinvdate);
                     cmd = Tools.GiveCommand(cnn, "sp_GetC1CashieringCashEnterTrueDate");
                     cmd.Parameters.AddWithValue("@trh", trh);
                }
                else
                {
                    trh = ConvertAccessDateFormat(cshinvdate);
                    // For "05.03.2024" the inline filter adds CashInvoiceDate >= # 03/05/2024
                    // 00:00:00 # to the entry and not-deleted conditions.
                    cmd = new OleDbCommand("Select CashAmount from C1Cashiering where CashDel=0 and CashEnter=true and CashInvoiceDate >= " + trh, cnn);
                }
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(csh);
            }

            return csh;
        }

        /// <summary>
        /// Exit counterpart of GetC1CashieringCashEnterTrue. It returns just CashAmount for every
        /// non-deleted record whose CashEnter is false.
        /// </summary>
        public static DataTable GetC1CashieringCashEnterFalse()
        {

            DataTable csh = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1CashieringCashEnterFalse");
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(csh);
            }
            else
            {
                OleDbCommand cmd = null;
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1CashieringCashEnterFalse");
                }
                else
                {
                    cmd = new OleDbCommand("Select CashAmount from C1Cashiering where CashDel=0 and CashEnter=false", cnn);
                }
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(csh);
            }

            return csh;
        }

        /// <summary>
        /// Exit amounts from the start of cshinvdate onward. It mirrors the dated entry overload
        /// with CashEnter false and the sp_GetC1CashieringCashEnterFalseDate procedure.
        /// </summary>
        public static DataTable GetC1CashieringCashEnterFalse(string cshinvdate)
        {

            DataTable csh = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                string trh = ConvertSqlDateFormat(cshinvdate);
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1CashieringCashEnterFalseDate");
                cmd.Parameters.AddWithValue("@trh", trh);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(csh);
            }
            else
            {
                OleDbCommand cmd = null;
                string trh = "";
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    trh = ConvertSqlDateFormat(cshinvdate);
                     cmd = Tools.GiveCommand(cnn, "sp_GetC1CashieringCashEnterFalseDate");
                     cmd.Parameters.AddWithValue("@trh", trh);
                }
                else
                {
                    trh = ConvertAccessDateFormat(cshinvdate);
                    cmd = new OleDbCommand("Select CashAmount from C1Cashiering where CashDel=0 and CashEnter=false and CashInvoiceDate >= " + trh, cnn);
                }
                
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(csh);
            }

            return csh;
        }

        /// <summary>
        /// Returns the highest ID in the table, or 0 when the table is empty or any error occurs.
        /// Errors are swallowed here without a message box, so 0 means either outcome. The inline
        /// query does not filter on CashDel, so soft-deleted rows count too.
        /// </summary>
        public static int GetC1CashieringLastID()
        {
            int id = 0;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1CashieringLastID");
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
                OleDbCommand cmd = null;
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1CashieringLastID");
                }
                else
                {
                    // TOP 1 with descending ID yields the single largest ID. The while loop below
                    // reads at most that one row.
                    cmd = new OleDbCommand("Select TOP 1 ID from C1Cashiering  order by ID desc", cnn);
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
                        // Any exception, including a failed open, is reduced to the same 0
                        // returned for an empty table.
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
        /// Loads one record by its CashPaymentInstallment value. Null means no match, or a failure
        /// already reported by message box. The inline query has no CashDel filter, so a
        /// soft-deleted record can be returned.
        /// </summary>
        public static C1Cashiering GetC1CashieringByByCashPaymentInstallment(string cshpayins)
        {
            C1Cashiering csh = null;

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1CashieringByByCashPaymentInstallment");
                cmd.Parameters.AddWithValue("@cshpayins", cshpayins);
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
                        csh = new C1Cashiering();
                        C1CashieringDetailsSql(csh, dr);
                    }
                }
                catch (Exception ex)
                {

                    csh = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Cashiering_Provider - GetC1CashieringByByCashPaymentInstallment Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd = null;
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                     cmd = Tools.GiveCommand(cnn, "sp_GetC1CashieringByByCashPaymentInstallment");
                     cmd.Parameters.AddWithValue("@cshpayins", cshpayins);
                }
                else
                {
                    // A single positional parameter. A null installment becomes "", which matches
                    // rows stored with an empty value.
                    cmd = new OleDbCommand("Select * from C1Cashiering where CashPaymentInstallment=?", cnn);
                    cmd.Parameters.AddWithValue("@cshpayins", cshpayins ?? "");
                }

                OleDbDataReader dr = null;

                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    dr = cmd.ExecuteReader();
                    // When several rows share the installment value, each one overwrites csh in
                    // turn, so the last row the reader returns is the one handed back.
                    while (dr.Read())
                    {
                        csh = new C1Cashiering();
                        C1CashieringDetails(csh, dr);
                    }
                }
                catch (Exception ex)
                {

                    csh = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Cashiering_Provider - GetC1CashieringByByCashPaymentInstallment Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }

            return csh;
        }

        /// <summary>
        /// Builds chart data for entries: the sum of CashAmount per non-empty CashExpType over
        /// invoice dates from the start of begindate to the end of enddate, returned as columns ttl
        /// and CashExpType. Fill errors are not caught here.
        /// </summary>
        public static DataTable GetChartInc(string begindate, string enddate)
        {

            DataTable csh = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                string btrh = ConvertSqlDateFormat(begindate);
                string etrh = ConvertSqlDateFormatSmall(enddate);
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetChartInc");
                cmd.Parameters.AddWithValue("@btrh", btrh);
                cmd.Parameters.AddWithValue("@etrh", etrh);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(csh);

            }
            else
            {
                OleDbCommand cmd = null;
                string btrh = "";
                string etrh = "";
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    btrh = ConvertSqlDateFormat(begindate);
                    etrh = ConvertSqlDateFormatSmall(enddate);
                    cmd = Tools.GiveCommand(cnn, "sp_GetChartInc");
                    cmd.Parameters.AddWithValue("@btrh", btrh);
                    cmd.Parameters.AddWithValue("@etrh", etrh);
                }
                else
                {
                    btrh = ConvertAccessDateFormat(begindate);
                    etrh = ConvertAccessDateFormatSmall(enddate);
                    // Groups non-deleted entry rows by type and sorts by ascending total. For
                    // example, types A with amounts 100 and 50 and B with 30 give rows (30,B) then
                    // (150,A). Rows with an empty type are excluded.
                    cmd = new OleDbCommand("Select sum(CashAmount) as ttl,CashExpType from C1Cashiering where CashDel=0 and CashEnter=true and CashExpType<>'' and (CashInvoiceDate between " + btrh + " and " + etrh + ") group by CashExpType order by sum(CashAmount)", cnn);
                }

                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(csh);
            }


            return csh;
        }

        /// <summary>
        /// Returns the all-time total of non-deleted entry amounts for one CashExpType, with no
        /// date limit. When nothing matches, the result is 0.
        /// </summary>
        public static decimal GetC1CashieringSumCashAmount_EnterByCashExpType(string exinctype)
        {
            decimal ttl = 0;
            DataTable csh = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                // Plain SQL text on the SQL Server connection rather than a stored procedure. Here
                // CashEnter=1 is the bit form of true.
                SqlCommand cmd = new SqlCommand("select sum(CashAmount) as ttl  from C1Cashiering where CashExpType=@exinctype and CashDel=0 and CashEnter=1", cnnSql);
                cmd.Parameters.AddWithValue("@exinctype", exinctype ?? "");
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(csh);
            }
            else
            {
                OleDbCommand cmd = null;
                // Non-Access OleDb providers get the numeric CashEnter=1, while the Data.mdb route
                // uses Access's true keyword. Both select the same entry rows.
                if (!Tools.CnnStr.Contains("Data.mdb"))
                 cmd = new OleDbCommand("select sum(CashAmount) as ttl  from C1Cashiering where CashExpType=? and CashDel=0 and CashEnter=1", cnn);
                else
                 cmd = new OleDbCommand("select sum(CashAmount) as ttl  from C1Cashiering where CashExpType=? and CashDel=0 and CashEnter=true", cnn);
                cmd.Parameters.AddWithValue("@exinctype", exinctype ?? "");

                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(csh);
            }

            if (csh != null)
            {
                if (csh.Rows.Count > 0)
                {
                    try
                    {
                        // SUM over zero matching rows still returns one row, holding DBNull.
                        // Convert.ToDecimal then throws InvalidCastException, which the catch
                        // turns into 0. With matching amounts 100 and 50.5, ttl is 150.5.
                        ttl = Convert.ToDecimal(csh.Rows[0]["ttl"]);
                    }
                    catch (Exception)
                    {
                        ttl = 0;
                    }
                }
            }

            return ttl;
        }

        /// <summary>
        /// Exit counterpart of GetChartInc. It returns per-type sums of non-deleted exit amounts
        /// (CashEnter false) in the date range, as ttl and CashExpType ordered by ascending total.
        /// </summary>
        public static DataTable GetChartEx(string begindate, string enddate)
        {

            DataTable csh = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                string btrh = ConvertSqlDateFormat(begindate);
                string etrh = ConvertSqlDateFormatSmall(enddate);
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetChartEx");
                cmd.Parameters.AddWithValue("@btrh", btrh);
                cmd.Parameters.AddWithValue("@etrh", etrh);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(csh);

            }
            else
            {
                OleDbCommand cmd = null;
                string btrh = "";
                string etrh = "";
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    btrh = ConvertSqlDateFormat(begindate);
                    etrh = ConvertSqlDateFormatSmall(enddate);
                    cmd = Tools.GiveCommand(cnn, "sp_GetChartEx");
                    cmd.Parameters.AddWithValue("@btrh", btrh);
                    cmd.Parameters.AddWithValue("@etrh", etrh);
                }
                else
                {
                    btrh = ConvertAccessDateFormat(begindate);
                    etrh = ConvertAccessDateFormatSmall(enddate);
                    // Same grouping as the entry chart with CashEnter=false. Rows with an empty
                    // CashExpType are left out of the chart.
                    cmd = new OleDbCommand("Select sum(CashAmount) as ttl,CashExpType from C1Cashiering where CashDel=0 and CashEnter=false and CashExpType<>'' and (CashInvoiceDate between " + btrh + " and " + etrh + ") group by CashExpType order by sum(CashAmount)", cnn);
                }

                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(csh);
            }


            return csh;
        }

        /// <summary>
        /// All-time total of non-deleted exit amounts for one CashExpType. It returns 0 when no row
        /// matches or the sum cannot be converted.
        /// </summary>
        public static decimal GetC1CashieringSumCashAmount_ExitByCashExpType(string exinctype)
        {
            decimal ttl = 0;
            DataTable csh = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                // CashEnter=0 is the bit form of false. The exit total therefore covers exactly
                // the rows the entry total leaves out for the same type, apart from rows whose
                // CashEnter is NULL.
                SqlCommand cmd = new SqlCommand("select sum(CashAmount) as ttl  from C1Cashiering where CashExpType=@exinctype and CashDel=0 and CashEnter=0", cnnSql);
                cmd.Parameters.AddWithValue("@exinctype", exinctype ?? "");
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(csh);
            }
            else
            {
                OleDbCommand cmd = null;
                if (!Tools.CnnStr.Contains("Data.mdb"))
                    cmd = new OleDbCommand("select sum(CashAmount) as ttl  from C1Cashiering where CashExpType=? and CashDel=0 and CashEnter=0", cnn);
                else
                    cmd = new OleDbCommand("select sum(CashAmount) as ttl  from C1Cashiering where CashExpType=? and CashDel=0 and CashEnter=false", cnn);
                cmd.Parameters.AddWithValue("@exinctype", exinctype ?? "");

                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(csh);
            }

            if (csh != null)
            {
                if (csh.Rows.Count > 0)
                {
                    try
                    {
                        // A NULL sum from zero matching rows makes this conversion throw, and the
                        // catch below returns 0 instead.
                        ttl = Convert.ToDecimal(csh.Rows[0]["ttl"]);
                    }
                    catch (Exception)
                    {
                        ttl = 0;
                    }
                }
            }

            return ttl;
        }
    }
}
