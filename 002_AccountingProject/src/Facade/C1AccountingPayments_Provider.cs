/*
 * Reads and writes payment-instalment rows of the C1AccountingPayments table through one of three
 * back ends, picked again on every call. When Tools.CnnStrSql is non-empty, SQL Server stored
 * procedures run on cnnSql. Otherwise, when Tools.CnnStr does not contain "Data.mdb", procedures
 * of the same names run over OleDb on cnn; for the Data.mdb file, inline SQL is sent on cnn
 * instead. Both connections are static and shared by every method: command-running methods open
 * one only if it is closed and close it in finally, while the table-returning methods leave that
 * to DataAdapter.Fill. Lookups map a reader row into a C1AccountingPayments through the two
 * Details helpers. In the Access branch a delete only sets AccPaymentDeleted to '1', and most
 * Access reads keep only rows where it is '0'.
 */
using System;
using System.Linq;
using System.Data.OleDb;
using System.Data;
using AccountingProject.Entity;
using DevExpress.XtraEditors;
using System.IO;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace AccountingProject.Facade
{
    /// <summary>
    /// All members are static; the only state is the two connection fields below, which every
    /// method reuses instead of creating a connection of its own.
    /// </summary>
    public class C1AccountingPayments_Provider
    {
        /// <summary>
        /// Built once, when the class is first used, from the value Tools.CnnStr holds at that
        /// moment. The branch tests in each method read Tools.CnnStr again on every call, but this
        /// connection keeps its first string.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
       /// <summary>
       /// Built once from Tools.CnnStrSql at first use of the class; it is touched only on calls
       /// where Tools.CnnStrSql is non-empty at that time.
       /// </summary>
       public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);

        #region C1AccountingPaymentsDetails
        /// <summary>
        /// Copies one OleDb reader row into accpay by column name, so the reader must expose all
        /// thirteen of these columns, as select * on C1AccountingPayments does. Numeric and date
        /// columns go through Convert, which throws on DBNull, while text columns use ToString,
        /// which turns DBNull into an empty string; the calling methods catch such exceptions and
        /// show them.
        /// </summary>
        private static void C1AccountingPaymentsDetails(C1AccountingPayments accpay, OleDbDataReader dr)
        {
            accpay.ID = Convert.ToInt32(dr["ID"]);
            accpay.AccCustID = Convert.ToInt32(dr["AccCustID"]);
            accpay.AccSlsID = Convert.ToInt32(dr["AccSlsID"]);
            accpay.AccRecDate =Convert.ToDateTime(dr["AccRecDate"]);
            accpay.AccInvoiceDate =Convert.ToDateTime(dr["AccInvoiceDate"]);
            accpay.AccInvoiceNo = dr["AccInvoiceNo"].ToString();
            accpay.AccPaymentPeriod = dr["AccPaymentPeriod"].ToString();
            accpay.AccPaymentSpan = Convert.ToInt32(dr["AccPaymentSpan"]);
            accpay.AccPaymentDate =Convert.ToDateTime(dr["AccPaymentDate"]);
            accpay.AccTotalAmount =Convert.ToDecimal(dr["AccTotalAmount"]);
            accpay.AccPaymentNote = dr["AccPaymentNote"].ToString();
            // The deleted flag stays text; the Access branch writes '0' on insert and '1' on
            // delete.
            accpay.AccPaymentDeleted = dr["AccPaymentDeleted"].ToString();
            accpay.AccCashPaymentInstallment = dr["AccCashPaymentInstallment"].ToString();

        }
        #endregion

        #region C1AccountingPaymentsDetailsSql
        /// <summary>
        /// Same mapping as C1AccountingPaymentsDetails, but for SqlDataReader rows from the SQL
        /// Server procedures. A column added to one mapper must be added to the other, or the back
        /// ends will fill different fields.
        /// </summary>
        private static void C1AccountingPaymentsDetailsSql(C1AccountingPayments accpay, SqlDataReader dr)
        {
            accpay.ID = Convert.ToInt32(dr["ID"]);
            accpay.AccCustID = Convert.ToInt32(dr["AccCustID"]);
            accpay.AccSlsID = Convert.ToInt32(dr["AccSlsID"]);
            accpay.AccRecDate = Convert.ToDateTime(dr["AccRecDate"]);
            accpay.AccInvoiceDate = Convert.ToDateTime(dr["AccInvoiceDate"]);
            accpay.AccInvoiceNo = dr["AccInvoiceNo"].ToString();
            accpay.AccPaymentPeriod = dr["AccPaymentPeriod"].ToString();
            accpay.AccPaymentSpan = Convert.ToInt32(dr["AccPaymentSpan"]);
            accpay.AccPaymentDate = Convert.ToDateTime(dr["AccPaymentDate"]);
            accpay.AccTotalAmount = Convert.ToDecimal(dr["AccTotalAmount"]);
            accpay.AccPaymentNote = dr["AccPaymentNote"].ToString();
            accpay.AccPaymentDeleted = dr["AccPaymentDeleted"].ToString();
            accpay.AccCashPaymentInstallment = dr["AccCashPaymentInstallment"].ToString();

        }
        #endregion

        #region InsertC1AccountingPayments
        public static bool InsertC1AccountingPayments(C1AccountingPayments accpay)
        {
            bool result = false;
            
                // A non-empty SQL Server connection string takes priority, whatever Tools.CnnStr
                // holds.
                if (Tools.CnnStrSql != "")
                {
                    string accttlamnt = "";
                    accttlamnt = accpay.AccTotalAmount.ToString();
                    // The amount is sent as text. Decimal.ToString() with no format adds no group
                    // separators, so the only comma it can produce is the decimal one: under a
                    // comma-decimal culture 1234.50m prints "1234,50", and the swap gives
                    // "1234.50".
                    accttlamnt = accttlamnt.Replace(",", ".");
                   
                   // SqlClient binds parameters by name, so these names must match the procedure's
                   // and their order does not matter. Values go in as they are: a null string
                   // property is not turned into empty text as in the Access branch.
                   SqlCommand cmd= Tools.GiveCommandSql(cnnSql, "sp_InsertC1AccountingPayments");
                   cmd.Parameters.AddWithValue("@accinvno", accpay.AccInvoiceNo);
                    cmd.Parameters.AddWithValue("@accpayper", accpay.AccPaymentPeriod);
                    cmd.Parameters.AddWithValue("@accpaynote", accpay.AccPaymentNote);
                    cmd.Parameters.AddWithValue("@acccshpayins", accpay.AccCashPaymentInstallment);
                    cmd.Parameters.AddWithValue("@acccustid", accpay.AccCustID);
                    cmd.Parameters.AddWithValue("@accslsid", accpay.AccSlsID);
                    cmd.Parameters.AddWithValue("@accpayspan", accpay.AccPaymentSpan);
                    cmd.Parameters.AddWithValue("@accrecdate", accpay.AccRecDate);
                    cmd.Parameters.AddWithValue("@accinvdate", accpay.AccInvoiceDate);
                    cmd.Parameters.AddWithValue("@accpaydate", accpay.AccPaymentDate);
                    // Neither ID nor AccPaymentDeleted is sent from this branch.
                    cmd.Parameters.AddWithValue("@accttlamnt", accttlamnt);

                    try
                    {
                        // Opened only when closed, so an already open connection is reused. The
                        // finally block closes it either way, so after the call it is closed even
                        // if it was open on entry.
                        if (cnnSql.State == ConnectionState.Closed)
                        {
                            cnnSql.Open();
                        }
                        cmd.ExecuteNonQuery();
                        result = true;
                    }
                    catch (Exception ex)
                    {
                        result = false;
                        // The exception is shown to the user and turned into false, so callers see
                        // only the bool.
                        XtraMessageBox.Show("C1AccountingPayments_Provider - InsertC1AccountingPayments Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnnSql.Close();
                    }
                }
                else
                {
                    // Without SQL Server, any OleDb connection string not mentioning "Data.mdb" is
                    // used as a database with stored procedures; only the Data.mdb file gets the
                    // inline SQL below.
                    if (!(Tools.CnnStr.Contains("Data.mdb")))
                    {
                        string accttlamnt = "";
                        accttlamnt = accpay.AccTotalAmount.ToString();
                        accttlamnt = accttlamnt.Replace(",", ".");
                      
                        // OleDb binds parameters by position, not name, so the order of these
                        // AddWithValue calls must follow the procedure's parameter order: renaming
                        // changes nothing, reordering does.
                        OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_InsertC1AccountingPayments");
                      
                        cmd.Parameters.AddWithValue("@accinvno", accpay.AccInvoiceNo);
                        cmd.Parameters.AddWithValue("@accpayper", accpay.AccPaymentPeriod);
                        cmd.Parameters.AddWithValue("@accpaynote", accpay.AccPaymentNote);
                        cmd.Parameters.AddWithValue("@acccshpayins", accpay.AccCashPaymentInstallment);
                        cmd.Parameters.AddWithValue("@acccustid", accpay.AccCustID);
                        cmd.Parameters.AddWithValue("@accslsid", accpay.AccSlsID);
                        cmd.Parameters.AddWithValue("@accpayspan", accpay.AccPaymentSpan);
                        cmd.Parameters.AddWithValue("@accrecdate", accpay.AccRecDate);
                        cmd.Parameters.AddWithValue("@accinvdate", accpay.AccInvoiceDate);
                        cmd.Parameters.AddWithValue("@accpaydate", accpay.AccPaymentDate);
                        cmd.Parameters.AddWithValue("@accttlamnt", accttlamnt);
                        try
                        {
                            if (cnn.State == ConnectionState.Closed)
                            {
                                cnn.Open();
                            }
                            cmd.ExecuteNonQuery();
                            result = true;
                        }
                        catch (Exception ex)
                        {
                            result = false;
                            XtraMessageBox.Show("C1AccountingPayments_Provider - InsertC1AccountingPayments Error:\n" + ex.Message);
                        }
                        finally
                        {
                            cnn.Close();
                        }
                    }
                    else
                    {
                        // No comma swap here. The amount text from the current culture goes into
                        // the statement as written, for example "1234,50" under a comma-decimal
                        // culture.
                        string accttlamnt = "";
                        accttlamnt = accpay.AccTotalAmount.ToString();
                        // Sale ID, customer ID, span and the three dates are concatenated in, the
                        // dates through DateTime.ToString in the current culture inside quotes;
                        // only the four text fields are placeholders. AccPaymentDeleted is always
                        // written as '0'. Because OleDb binds by position, the four calls below
                        // must keep the order their placeholders appear in: invoice number,
                        // period, note, installment.
                        OleDbCommand cmd = new OleDbCommand("insert into C1AccountingPayments(AccInvoiceNo,AccCustID,AccRecDate,AccInvoiceDate,AccPaymentPeriod,AccPaymentSpan,AccPaymentDate,AccTotalAmount,AccPaymentNote,AccPaymentDeleted,AccSlsID,AccCashPaymentInstallment) values(@accinvno," + accpay.AccCustID + ",'" + accpay.AccRecDate + "','" + accpay.AccInvoiceDate + "',@accpayper," + accpay.AccPaymentSpan + ",'" + accpay.AccPaymentDate + "','" + accttlamnt + "',@accpaynote,'0'," + accpay.AccSlsID + ",@acccshpayins)", cnn);
                        // The ?? "" stores a null property as empty text instead of passing null
                        // as the value.
                        cmd.Parameters.AddWithValue("@accinvno", accpay.AccInvoiceNo ?? "");
                        cmd.Parameters.AddWithValue("@accpayper", accpay.AccPaymentPeriod ?? "");
                        cmd.Parameters.AddWithValue("@accpaynote", accpay.AccPaymentNote ?? "");
                        cmd.Parameters.AddWithValue("@acccshpayins", accpay.AccCashPaymentInstallment ?? "");
                        try
                        {
                            if (cnn.State == ConnectionState.Closed)
                            {
                                cnn.Open();
                            }
                            cmd.ExecuteNonQuery();
                            result = true;
                        }
                        catch (Exception ex)
                        {
                            result = false;
                            XtraMessageBox.Show("C1AccountingPayments_Provider - InsertC1AccountingPayments Error:\n" + ex.Message);
                        }
                        finally
                        {
                            cnn.Close();
                        }
                    }
                }
           
            // true only when ExecuteNonQuery ran without throwing; the number of affected rows is
            // not checked.
            return result;
        }
        #endregion

        #region UpdateC1AccountingPayments
        /// <summary>
        /// Changes invoice number, customer ID, invoice date, payment date and total amount of the
        /// row with accpay.ID. In the Access statement, period, span, note, installment, sale ID,
        /// record date and the deleted flag stay as stored. Back-end choice, connection handling
        /// and error reporting work as in InsertC1AccountingPayments.
        /// </summary>
        public static bool UpdateC1AccountingPayments(C1AccountingPayments accpay)
        {
            bool result = false;
           
                if (Tools.CnnStrSql != "")
                {
                    string accttlamnt = "";
                    accttlamnt = accpay.AccTotalAmount.ToString();
                    // Same comma-to-dot conversion as the insert, so the procedure receives a dot
                    // decimal separator.
                    accttlamnt = accttlamnt.Replace(",", ".");                 
                    SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_UpdateC1AccountingPayments");
                   cmd.Parameters.AddWithValue("@accinvno", accpay.AccInvoiceNo);
                    cmd.Parameters.AddWithValue("@acccustid", accpay.AccCustID);
                    cmd.Parameters.AddWithValue("@accinvdate", accpay.AccInvoiceDate);
                    cmd.Parameters.AddWithValue("@accpaydate", accpay.AccPaymentDate);
                    cmd.Parameters.AddWithValue("@accttlamnt", accttlamnt);
                    // @id picks the row to change; with SqlClient it binds by name.
                    cmd.Parameters.AddWithValue("@id", accpay.ID);

                    try
                    {
                        if (cnnSql.State == ConnectionState.Closed)
                        {
                            cnnSql.Open();
                        }
                        cmd.ExecuteNonQuery();
                        result = true;
                    }
                    catch (Exception ex)
                    {
                        result = false;
                        XtraMessageBox.Show("C1AccountingPayments_Provider - UpdateC1AccountingPayments Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnnSql.Close();
                    }
                }
                else
                {
                    if (!(Tools.CnnStr.Contains("Data.mdb")))
                    {
                        string accttlamnt = "";
                        accttlamnt = accpay.AccTotalAmount.ToString();
                        accttlamnt = accttlamnt.Replace(",", ".");
                        
                        OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_UpdateC1AccountingPayments");
                     
                        cmd.Parameters.AddWithValue("@accinvno", accpay.AccInvoiceNo);
                        cmd.Parameters.AddWithValue("@acccustid", accpay.AccCustID);
                        cmd.Parameters.AddWithValue("@accinvdate", accpay.AccInvoiceDate);
                        cmd.Parameters.AddWithValue("@accpaydate", accpay.AccPaymentDate);
                        cmd.Parameters.AddWithValue("@accttlamnt", accttlamnt);
                        // Under OleDb's positional binding, @id has to keep the place it has in
                        // the procedure's parameter list.
                        cmd.Parameters.AddWithValue("@id", accpay.ID);
                        try
                        {
                            if (cnn.State == ConnectionState.Closed)
                            {
                                cnn.Open();
                            }
                            cmd.ExecuteNonQuery();
                            result = true;
                        }
                        catch (Exception ex)
                        {
                            result = false;
                            XtraMessageBox.Show("C1AccountingPayments_Provider - UpdateC1AccountingPayments Error:\n" + ex.Message);
                        }
                        finally
                        {
                            cnn.Close();
                        }
                    }
                    else
                    {
                        string accttlamnt = "";
                        accttlamnt = accpay.AccTotalAmount.ToString();
                      
                        // Only the invoice number is a placeholder; IDs, dates and amount are
                        // concatenated. An ID that matches no row updates nothing and the method
                        // still returns true.
                        OleDbCommand cmd = new OleDbCommand("update C1AccountingPayments set AccInvoiceNo=@accinvno,AccCustID=" + accpay.AccCustID + ",AccInvoiceDate='" + accpay.AccInvoiceDate + "',AccPaymentDate='" + accpay.AccPaymentDate + "',AccTotalAmount='" + accttlamnt + "' where ID=" + accpay.ID, cnn);
                        // The single placeholder is bound by position, so adding placeholders
                        // earlier in the statement would need matching AddWithValue calls in the
                        // same order.
                        cmd.Parameters.AddWithValue("@accinvno", accpay.AccInvoiceNo ?? "");
                        try
                        {
                            if (cnn.State == ConnectionState.Closed)
                            {
                                cnn.Open();
                            }
                            cmd.ExecuteNonQuery();
                            result = true;
                        }
                        catch (Exception ex)
                        {
                            result = false;
                            XtraMessageBox.Show("C1AccountingPayments_Provider - UpdateC1AccountingPayments Error:\n" + ex.Message);
                        }
                        finally
                        {
                            cnn.Close();
                        }
                    }
                }
          
            return result;
        }
        #endregion

        #region DeleteC1AccountingPayments
        /// <summary>
        /// Removes the payment with this ID. The procedure branches call
        /// sp_DeleteC1AccountingPayments; the Access branch keeps the row and sets
        /// AccPaymentDeleted to '1'. A flagged row drops out of the reads that filter on '0' but
        /// still counts in the distinct-pair query of C1AccountingPaymentsTracing.
        /// </summary>
        public static bool DeleteC1AccountingPayments(int id)
        {
            bool result = false;
            
                if (Tools.CnnStrSql != "")
                {
                    // Only the ID is passed; what happens to the row is defined inside the
                    // procedure.
                    SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_DeleteC1AccountingPayments");
                    cmd.Parameters.AddWithValue("@id", id);
                    try
                    {
                        if (cnnSql.State == ConnectionState.Closed)
                        {
                            cnnSql.Open();
                        }
                        cmd.ExecuteNonQuery();
                        result = true;
                    }
                    catch (Exception ex)
                    {
                        result = false;
                        XtraMessageBox.Show("C1AccountingPayments_Provider - DeleteC1AccountingPayments Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnnSql.Close();
                    }
                }
                else
                {
                    if (!(Tools.CnnStr.Contains("Data.mdb")))
                    {
                        OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_DeleteC1AccountingPayments");
                        cmd.Parameters.AddWithValue("@id", id);
                        try
                        {
                            if (cnn.State == ConnectionState.Closed)
                            {
                                cnn.Open();
                            }
                            cmd.ExecuteNonQuery();
                            result = true;
                        }
                        catch (Exception ex)
                        {
                            result = false;
                            XtraMessageBox.Show("C1AccountingPayments_Provider - DeleteC1AccountingPayments Error:\n" + ex.Message);
                        }
                        finally
                        {
                            cnn.Close();
                        }
                    }
                    else
                    {
                        // Soft delete: the row stays in the table. An unknown id changes nothing
                        // and still returns true.
                        OleDbCommand cmd = new OleDbCommand("update C1AccountingPayments set AccPaymentDeleted='1' where ID=" + id, cnn);
                        try
                        {
                            if (cnn.State == ConnectionState.Closed)
                            {
                                cnn.Open();
                            }
                            cmd.ExecuteNonQuery();
                            result = true;
                        }
                        catch (Exception ex)
                        {
                            result = false;
                            XtraMessageBox.Show("C1AccountingPayments_Provider - DeleteC1AccountingPayments Error:\n" + ex.Message);
                        }
                        finally
                        {
                            cnn.Close();
                        }
                    }
                }
            
            return result;
        }
        #endregion

        #region DeleteC1AccountingPaymentsByAccCashPaymentInstallment
        /// <summary>
        /// Works like DeleteC1AccountingPayments but selects rows by AccCashPaymentInstallment. In
        /// the Access branch every row with that value is flagged, so one call can mark several
        /// instalments.
        /// </summary>
        public static bool DeleteC1AccountingPaymentsByAccCashPaymentInstallment(string cshpayins)
        {
            bool result = false;
           
                if (Tools.CnnStrSql != "")
                {
                    SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_DeleteC1AccountingPaymentsByAccCashPaymentInstallment");
                    cmd.Parameters.AddWithValue("@acccshpayins", cshpayins);
                    try
                    {
                        if (cnnSql.State == ConnectionState.Closed)
                        {
                            cnnSql.Open();
                        }
                        cmd.ExecuteNonQuery();
                        result = true;
                    }
                    catch (Exception ex)
                    {
                        result = false;
                        XtraMessageBox.Show("C1AccountingPayments_Provider - DeleteC1AccountingPaymentsByAccCashPaymentInstallment Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnnSql.Close();
                    }
                }
                else
                {
                    if (!(Tools.CnnStr.Contains("Data.mdb")))
                    {
                        OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_DeleteC1AccountingPaymentsByAccCashPaymentInstallment");
                        cmd.Parameters.AddWithValue("@acccshpayins", cshpayins);
                        try
                        {
                            if (cnn.State == ConnectionState.Closed)
                            {
                                cnn.Open();
                            }
                            cmd.ExecuteNonQuery();
                            result = true;
                        }
                        catch (Exception ex)
                        {
                            result = false;
                            XtraMessageBox.Show("C1AccountingPayments_Provider - DeleteC1AccountingPaymentsByAccCashPaymentInstallment Error:\n" + ex.Message);
                        }
                        finally
                        {
                            cnn.Close();
                        }
                    }
                    else
                    {
                        // Soft delete of every matching row; no match changes nothing and the
                        // result is still true.
                        OleDbCommand cmd = new OleDbCommand("update C1AccountingPayments set AccPaymentDeleted='1' where AccCashPaymentInstallment=@acccshpayins", cnn);
                        // A null key becomes empty text, which matches rows stored with an empty
                        // installment, such as rows the Access insert wrote from a null property.
                        cmd.Parameters.AddWithValue("@acccshpayins", cshpayins ?? "");
                        try
                        {
                            if (cnn.State == ConnectionState.Closed)
                            {
                                cnn.Open();
                            }
                            cmd.ExecuteNonQuery();
                            result = true;
                        }
                        catch (Exception ex)
                        {
                            result = false;
                            XtraMessageBox.Show("C1AccountingPayments_Provider - DeleteC1AccountingPaymentsByAccCashPaymentInstallment Error:\n" + ex.Message);
                        }
                        finally
                        {
                            cnn.Close();
                        }
                    }
                }
          
            return result;
        }
        #endregion

        #region AllC1AccountingPayments
        /// <summary>
        /// Returns the procedure's rows, or in the Access branch every row whose AccPaymentDeleted
        /// is '0'. No rows gives an empty table, never null. There is no try/catch, so connection
        /// and query errors reach the caller instead of a message box.
        /// </summary>
        public static DataTable AllC1AccountingPayments()
        {
            DataTable dt = new DataTable();
           
                if (Tools.CnnStrSql != "")
                {
                    SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_AllC1AccountingPayments");
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    // Fill opens a closed connection itself and closes it again afterwards, so no
                    // explicit Open or Close is needed.
                    da.Fill(dt);
                }
                else
                {
                    if (!(Tools.CnnStr.Contains("Data.mdb")))
                    {
                        OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_AllC1AccountingPayments");                        
                        OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                        da.Fill(dt);                       
                    }
                    else
                    {
                        // No order by, so rows come back in whatever order Access returns them.
                        OleDbCommand cmd = new OleDbCommand("select * from C1AccountingPayments where AccPaymentDeleted='0'", cnn);
                        OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                        da.Fill(dt);
                    }
                }
            
            return dt;
        }
        #endregion

        #region C1AccountingPaymentsTracing
        /// <summary>
        /// Builds the tracing list. For each distinct sale/customer pair it keeps the single
        /// latest-dated payment that is not flagged deleted and whose sale has SlsDeleted and
        /// SlsCreditPayed both '0', adds the customer code and title, then the days left until that
        /// payment date. Returns null when the table holds no pairs. When pairs exist but none
        /// passes the filters, it returns an empty table without the two added columns. Errors are
        /// not caught.
        /// </summary>
        public static DataTable C1AccountingPaymentsTracing()
        {
            DataTable dt = new DataTable();
          
                if (Tools.CnnStrSql != "")
                {
                    DataTable dtslscstid = new DataTable();
                    // Pairs come from all rows, soft-deleted ones included; a pair whose rows are
                    // all flagged just yields nothing from the per-pair query. N pairs cost N+1
                    // queries.
                    SqlCommand cmdsc = new SqlCommand("select distinct AccSlsID,AccCustID from C1AccountingPayments", cnnSql);
                    SqlDataAdapter dasc = new SqlDataAdapter(cmdsc);
                    dasc.Fill(dtslscstid);

                    string sql = "";

                    if (dtslscstid != null)
                    {
                        if (dtslscstid.Rows.Count > 0)
                        {
                            for (int p = 0; p < dtslscstid.Rows.Count; p++)
                            {
                                // Pair values come back from the database as numbers and are
                                // concatenated into the SQL. TOP 1 with order by AccPaymentDate
                                // desc keeps one row per pair; with equal dates, which row is kept
                                // is not fixed by the query.
                                sql = "select TOP 1 accpay.ID,accpay.AccSlsID,accpay.AccCustID,accpay.AccInvoiceDate,accpay.AccPaymentPeriod,accpay.AccPaymentDate,accpay.AccTotalAmount,accpay.AccPaymentDeleted,cst.CustCode,cst.CustTitle,sls.SlsDeleted,sls.SlsCreditPayed from ((C1AccountingPayments accpay inner join C1Sales sls on accpay.AccSlsID = sls.ID) inner join C1Customers cst on cst.ID=accpay.AccCustID) where accpay.AccPaymentDeleted='0' and accpay.AccSlsID=" + dtslscstid.Rows[p]["AccSlsID"] + " and accpay.AccCustID=" + dtslscstid.Rows[p]["AccCustID"] + " and sls.SlsDeleted='0' and sls.SlsCreditPayed='0' order by accpay.AccPaymentDate desc ";
                                SqlCommand cmd = new SqlCommand(sql, cnnSql);
                                SqlDataAdapter da = new SqlDataAdapter(cmd);

                                if (dt != null)
                                {
                                    // The first pair that returns rows fills dt directly, which
                                    // also creates its columns; later results go into a separate
                                    // table and are merged. Fill sets no primary key on either
                                    // table, so Merge appends rows instead of matching them.
                                    if (dt.Rows.Count == 0)
                                    {
                                       da.Fill(dt);
                                    }
                                    else
                                    {
                                        DataTable dtr = new DataTable();
                                        da.Fill(dtr);
                                        dt.Merge(dtr);
                                    }
                                }
                            }

                            if (dt != null)
                            {
                                if (dt.Rows.Count > 0)
                                {

                                    // Added only after all pairs are merged, because the per-pair
                                    // query does not return these columns; they exist only when at
                                    // least one row was found.
                                    dt.Columns.Add("RemainingDays", Type.GetType("System.Int32"));
                                    dt.Columns.Add("ImgTracing", Type.GetType("System.String"));

                                    // Every row gets the same text: the Icon folder under the
                                    // application start-up folder followed by one more backslash.
                                    // No file name is added here.
                                    string imgfolder = Path.Combine(Application.StartupPath, "Icon\\");

                                    for (int j = 0; j < dt.Rows.Count; j++)
                                    {
                                        DateTime accpaydate = Convert.ToDateTime(dt.Rows[j]["AccPaymentDate"]);
                                        DateTime currentdate = DateTime.Now;
                                        TimeSpan diff = accpaydate - currentdate;
                                        // TimeSpan.Days truncates toward zero, then one is added.
                                        // A payment due in 3 days 5 hours gives 3+1 = 4, one 10
                                        // hours overdue gives 0+1 = 1, and one 30 hours overdue
                                        // gives -1+1 = 0. The string is converted by the Int32
                                        // column on assignment.
                                        dt.Rows[j]["RemainingDays"] = Convert.ToInt32((diff.Days) + 1).ToString();
                                        dt.Rows[j]["ImgTracing"] = imgfolder + "\\";
                                    }
                                }
                            }
                        }
                        else
                        {
                            // No distinct pairs means the payments table has no rows at all, and
                            // callers receive null rather than an empty table.
                            dt = null;
                        }
                    }
                    else
                    {
                        dt = null;
                    }
                }
                else
                {
                    DataTable dtslscstid = new DataTable();
                    // Without SQL Server, both OleDb cases, with or without Data.mdb, use the same
                    // inline SQL; tracing has no stored-procedure path. The parenthesised joins
                    // are the form Access needs for more than one join.
                    OleDbCommand cmdsc = new OleDbCommand("select distinct AccSlsID,AccCustID from C1AccountingPayments", cnn);
                    OleDbDataAdapter dasc = new OleDbDataAdapter(cmdsc);
                    dasc.Fill(dtslscstid);

                    string sql = "";

                    if (dtslscstid != null)
                    {
                        if (dtslscstid.Rows.Count > 0)
                        {
                            for (int p = 0; p < dtslscstid.Rows.Count; p++)
                            {
                                sql = "select TOP 1 accpay.ID,accpay.AccSlsID,accpay.AccCustID,accpay.AccInvoiceDate,accpay.AccPaymentPeriod,accpay.AccPaymentDate,accpay.AccTotalAmount,accpay.AccPaymentDeleted,cst.CustCode,cst.CustTitle,sls.SlsDeleted,sls.SlsCreditPayed from ((C1AccountingPayments accpay inner join C1Sales sls on accpay.AccSlsID = sls.ID) inner join C1Customers cst on cst.ID=accpay.AccCustID) where accpay.AccPaymentDeleted='0' and accpay.AccSlsID=" + dtslscstid.Rows[p]["AccSlsID"] + " and accpay.AccCustID=" + dtslscstid.Rows[p]["AccCustID"] + " and sls.SlsDeleted='0' and sls.SlsCreditPayed='0' order by accpay.AccPaymentDate desc ";
                                OleDbCommand cmd = new OleDbCommand(sql, cnn);
                                OleDbDataAdapter da = new OleDbDataAdapter(cmd);

                                if (dt != null)
                                {
                                    if (dt.Rows.Count == 0)
                                    {
                                        da.Fill(dt);
                                    }
                                    else
                                    {
                                        DataTable dtr = new DataTable();
                                        da.Fill(dtr);
                                        dt.Merge(dtr);
                                    }
                                }
                            }

                            if (dt != null)
                            {
                                if (dt.Rows.Count > 0)
                                {

                                    dt.Columns.Add("RemainingDays", Type.GetType("System.Int32"));
                                    dt.Columns.Add("ImgTracing", Type.GetType("System.String"));

                                    string imgfolder = Path.Combine(Application.StartupPath, "Icon\\");

                                    for (int j = 0; j < dt.Rows.Count; j++)
                                    {
                                        DateTime accpaydate = Convert.ToDateTime(dt.Rows[j]["AccPaymentDate"]);
                                        DateTime currentdate = DateTime.Now;
                                        TimeSpan diff = accpaydate - currentdate;
                                        // Same remaining-days rule as the SQL Server branch, for
                                        // example 3 days 5 hours ahead gives 4.
                                        dt.Rows[j]["RemainingDays"] = Convert.ToInt32((diff.Days) + 1).ToString();
                                        dt.Rows[j]["ImgTracing"] = imgfolder + "\\";
                                    }
                                }
                            }
                        }
                        else
                        {
                            dt = null;
                        }
                    }
                    else
                    {
                        dt = null;
                    }
                }

            
            // null, an empty table, or the traced rows with RemainingDays and ImgTracing filled.
            return dt;
        }
        #endregion

        #region C1AccountingPaymentsTotalAmountByAccSlsIDandAccCustID
        /// <summary>
        /// Sums AccTotalAmount for one sale/customer pair; the Access query counts only rows with
        /// AccPaymentDeleted '0'. SUM over no matching rows yields NULL, which the DBNull check
        /// turns into 0. Any exception is swallowed with no message and also returns 0, so a 0
        /// result cannot tell an empty pair from a failure.
        /// </summary>
        public static decimal C1AccountingPaymentsTotalAmountByAccSlsIDandAccCustID(int slsid, int cstid)
        {
            decimal totalamount = 0;

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_C1AccountingPaymentsTotalAmountByAccSlsIDandAccCustID");
                cmd.Parameters.AddWithValue("@acccustid", cstid);
                cmd.Parameters.AddWithValue("@accslsid", slsid);
                SqlDataReader dr = null;

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    dr = cmd.ExecuteReader();
                    // The aggregate yields one row. If several rows came back, the last one read
                    // would set the result.
                    while (dr.Read())
                    {
                        if (dr["TTLAMNT"] != DBNull.Value)
                        {
                            totalamount = Convert.ToDecimal(dr["TTLAMNT"]);
                        }
                        else
                        {
                            totalamount = 0;
                        }
                    }
                }
                catch
                {
                    totalamount = 0;
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                if (!(Tools.CnnStr.Contains("Data.mdb")))
                {
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_C1AccountingPaymentsTotalAmountByAccSlsIDandAccCustID");
                    cmd.Parameters.AddWithValue("@acccustid", cstid);
                    cmd.Parameters.AddWithValue("@accslsid", slsid);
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
                            if (dr["TTLAMNT"] != DBNull.Value)
                            {
                                totalamount = Convert.ToDecimal(dr["TTLAMNT"]);
                            }
                            else
                            {
                                totalamount = 0;
                            }
                        }
                    }
                    catch
                    {
                        totalamount = 0;
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    // Both IDs are concatenated as integers, so there are no parameters to order.
                    OleDbCommand cmd = new OleDbCommand("select Sum(AccTotalAmount) AS TTLAMNT  from C1AccountingPayments where AccPaymentDeleted='0' and AccSlsID=" + slsid + " and AccCustID=" + cstid , cnn);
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
                            if (dr["TTLAMNT"] != DBNull.Value)
                            {
                                totalamount = Convert.ToDecimal(dr["TTLAMNT"]);
                            }
                            else
                            {
                                totalamount = 0;
                            }
                        }
                    }
                    catch
                    {
                        totalamount = 0;
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
            }

            return totalamount;
        }
        #endregion

        #region GetLastC1AccountingPaymentsByAccSlsIDandAccCustID
        /// <summary>
        /// Returns the most recent payment for the pair, or null when nothing matches or an error
        /// has been shown. The loop keeps the last row read, so if a procedure returns several rows
        /// the result is the last one in that procedure's order.
        /// </summary>
        public static C1AccountingPayments GetLastC1AccountingPaymentsByAccSlsIDandAccCustID(int slsid,int cstid)
        {
            C1AccountingPayments accpay = null;
            
                if (Tools.CnnStrSql != "")
                {
                   SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetLastC1AccountingPaymentsByAccSlsIDandAccCustID");
                   cmd.Parameters.AddWithValue("@acccustid", cstid);
                   cmd.Parameters.AddWithValue("@accslsid", slsid);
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
                            // A new object per row; only the one built in the last iteration is
                            // returned.
                            accpay = new C1AccountingPayments();
                            C1AccountingPaymentsDetailsSql(accpay, dr);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure also gives null, so callers can tell it apart from no match
                        // only by the message box already shown.
                        accpay = null;
                        XtraMessageBox.Show("C1AccountingPayments_Provider - GetLastC1AccountingPaymentsByAccSlsIDandAccCustID Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnnSql.Close();
                    }
                }
                else
                {
                    if (!(Tools.CnnStr.Contains("Data.mdb")))
                    {
                        OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetLastC1AccountingPaymentsByAccSlsIDandAccCustID");
                        cmd.Parameters.AddWithValue("@acccustid", cstid);
                        cmd.Parameters.AddWithValue("@accslsid", slsid);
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
                                accpay = new C1AccountingPayments();
                                C1AccountingPaymentsDetails(accpay, dr);
                            }
                        }
                        catch (Exception ex)
                        {
                            accpay = null;
                            XtraMessageBox.Show("C1AccountingPayments_Provider - GetLastC1AccountingPaymentsByAccSlsIDandAccCustID Error:\n" + ex.Message);
                        }
                        finally
                        {
                            cnn.Close();
                        }
                    }
                    else
                    {
                        // TOP 1 with ORDER BY AccPaymentDate DESC returns the latest-due instalment;
                        // ID breaks ties so that exactly one row is returned.
                        OleDbCommand cmd = new OleDbCommand("select TOP 1 *  from C1AccountingPayments where AccPaymentDeleted='0' and AccSlsID=" + slsid + " and AccCustID=" + cstid + " order by AccPaymentDate desc, ID desc", cnn);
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
                                accpay = new C1AccountingPayments();
                                C1AccountingPaymentsDetails(accpay, dr);
                            }
                        }
                        catch (Exception ex)
                        {
                            accpay = null;
                            XtraMessageBox.Show("C1AccountingPayments_Provider - GetLastC1AccountingPaymentsByAccSlsIDandAccCustID Error:\n" + ex.Message);
                        }
                        finally
                        {
                            cnn.Close();
                        }
                    }
                }
          
            return accpay;
        }
        #endregion

        #region GetC1AccountingPaymentsByAccCashPaymentInstallment
        /// <summary>
        /// Looks up the payment whose AccCashPaymentInstallment equals cshpayins; null when there
        /// is none or on error. If several rows share the value, the last one read is returned. The
        /// Access query here has no AccPaymentDeleted filter, so a row flagged '1' by either delete
        /// method can still come back.
        /// </summary>
        public static C1AccountingPayments GetC1AccountingPaymentsByAccCashPaymentInstallment(string cshpayins)
        {
            C1AccountingPayments accpay = null;
            
                if (Tools.CnnStrSql != "")
                {
                    SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1AccountingPaymentsByAccCashPaymentInstallment");
                    cmd.Parameters.AddWithValue("@acccshpayins", cshpayins);
                    SqlDataReader dr = null;

                    try
                    {
                        if (cnnSql.State == ConnectionState.Closed)
                        {
                            cnnSql.Open();
                        }
                        dr = cmd.ExecuteReader();
                        // Each row overwrites accpay, so only the final match survives.
                        while (dr.Read())
                        {
                            accpay = new C1AccountingPayments();
                            C1AccountingPaymentsDetailsSql(accpay, dr);
                        }
                    }
                    catch (Exception ex)
                    {
                        accpay = null;
                        XtraMessageBox.Show("C1AccountingPayments_Provider - GetLastC1AccountingPaymentsByAccSlsIDandAccCustID Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnnSql.Close();
                    }
                }
                else
                {
                    if (!(Tools.CnnStr.Contains("Data.mdb")))
                    {
                        OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetC1AccountingPaymentsByAccCashPaymentInstallment");
                        cmd.Parameters.AddWithValue("@acccshpayins", cshpayins);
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
                                accpay = new C1AccountingPayments();
                                C1AccountingPaymentsDetails(accpay, dr);
                            }
                        }
                        catch (Exception ex)
                        {
                            accpay = null;
                            XtraMessageBox.Show("C1AccountingPayments_Provider - GetLastC1AccountingPaymentsByAccSlsIDandAccCustID Error:\n" + ex.Message);
                        }
                        finally
                        {
                            cnn.Close();
                        }
                    }
                    else
                    {
                        // A null key is searched as empty text, which matches rows the Access
                        // insert stored from a null installment.
                        OleDbCommand cmd = new OleDbCommand("select * from C1AccountingPayments where AccCashPaymentInstallment=@acccshpayins", cnn);
                        cmd.Parameters.AddWithValue("@acccshpayins", cshpayins ?? "");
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
                                accpay = new C1AccountingPayments();
                                C1AccountingPaymentsDetails(accpay, dr);
                            }
                        }
                        catch (Exception ex)
                        {
                            accpay = null;
                            XtraMessageBox.Show("C1AccountingPayments_Provider - GetLastC1AccountingPaymentsByAccSlsIDandAccCustID Error:\n" + ex.Message);
                        }
                        finally
                        {
                            cnn.Close();
                        }
                    }
                }
            
            // The object built from the last row read, or null.
            return accpay;
        }
        #endregion
    }
}
