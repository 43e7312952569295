/*
 * Reads and writes sales records in the C1Sales table, choosing the back end anew on every call.
 * SQL Server is used when Tools.CnnStrSql is non-empty; otherwise OleDb is used, and a connection
 * string containing "Data.mdb" switches from named stored queries to inline SQL text. Each method
 * builds its command, opens the shared static connection only if it is closed, runs it, and closes
 * it in a finally block. Two row mappers feed the entity lookups, and the date helpers turn dotted
 * day.month.year strings into whole-day range bounds for the report queries.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data;
using System.Data.SqlClient;
using DevExpress.XtraEditors;


namespace AccountingProject.Facade
{
    /// <summary>
    /// Holds no state apart from the two static connections below. Every public method is static
    /// and chooses its back end itself, so the only setup callers need is for Tools to have its
    /// connection strings in place before this type is first touched.
    /// </summary>
    public class C1Sales_Provider
    {
        /// <summary>
        /// Shared by every OleDb branch in this class. The connection string is read once, when the
        /// type is initialized, so a later change to Tools.CnnStr reaches the Contains("Data.mdb")
        /// tests in each method but not this connection object.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        /// <summary>
        /// Shared by every SQL Server branch. Like cnn, it captures Tools.CnnStrSql once at type
        /// initialization, while each method re-reads Tools.CnnStrSql to choose its branch, so the
        /// two can disagree if the string changes afterwards.
        /// </summary>
        public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);

        #region "C1Sales"
        /// <summary>
        /// Copies one OleDb row into sls, reading each column by name, so the query must return
        /// every column listed here. String columns go through ToString, which turns DBNull into an
        /// empty string. The Convert calls on the numeric and date columns throw on DBNull, and the
        /// lookup methods' catch blocks then turn that into a null result. Both the Access 2003 and
        /// Access 97 branches use this mapper.
        /// </summary>
        public static void C1SalesDetails(AccountingProject.Entity.C1Sales sls, OleDbDataReader dr)
        {
            sls.ID = Convert.ToInt32(dr["ID"]);
            sls.SlsRecDate = Convert.ToDateTime(dr["SlsRecDate"]);
            sls.CustID = Convert.ToInt32(dr["CustID"]);
            sls.SlsDate = Convert.ToDateTime(dr["SlsDate"]);
            sls.SlsPayMethod = dr["SlsPayMethod"].ToString();
            sls.SlsTTLAmount = Convert.ToDecimal(dr["SlsTTLAmount"]);
            sls.SlsTTLKDV = Convert.ToDecimal(dr["SlsTTLKDV"]);
            sls.SlsTTLDiscount = Convert.ToDecimal(dr["SlsTTLDiscount"]);
            sls.SlsTTLGeneralAmount = Convert.ToDecimal(dr["SlsTTLGeneralAmount"]);
            sls.SlsInvoiceNo = dr["SlsInvoiceNo"].ToString();
            sls.SlsDetail = dr["SlsDetail"].ToString();
            sls.SlsIncType = dr["SlsIncType"].ToString();
            sls.SlsCreditDay = Convert.ToInt32(dr["SlsCreditDay"]);
            sls.SlsCreditCashAmount = Convert.ToDecimal(dr["SlsCreditCashAmount"]);
            sls.SlsChequebillID = Convert.ToInt32(dr["SlsChequebillID"]);
            sls.SlsRecPerson = dr["SlsRecPerson"].ToString();
            sls.SlsCreditDate = Convert.ToDateTime(dr["SlsCreditDate"]);
            sls.SlsCreditPayed = dr["SlsCreditPayed"].ToString();
            sls.SlsDeleted = dr["SlsDeleted"].ToString();
            sls.SlsCashPaymentInstallment = dr["SlsCashPaymentInstallment"].ToString();

            // SlsManuelDiscount is the only column here that tolerates NULL: a missing value
            // becomes 0 instead of throwing.
            if (dr["SlsManuelDiscount"] != DBNull.Value)
            {
                sls.SlsManuelDiscount = Convert.ToDecimal(dr["SlsManuelDiscount"]);
            }
            else
            {
                sls.SlsManuelDiscount = 0;
            }
        }
        /// <summary>
        /// Same mapping as C1SalesDetails, but for SqlDataReader rows from the SQL Server branch.
        /// The two column lists must be changed together, or the back ends will fill entities
        /// differently.
        /// </summary>
        public static void C1SalesDetailsSql(AccountingProject.Entity.C1Sales sls, SqlDataReader dr)
        {
            sls.ID = Convert.ToInt32(dr["ID"]);
            sls.SlsRecDate = Convert.ToDateTime(dr["SlsRecDate"]);
            sls.CustID = Convert.ToInt32(dr["CustID"]);
            sls.SlsDate = Convert.ToDateTime(dr["SlsDate"]);
            sls.SlsPayMethod = dr["SlsPayMethod"].ToString();
            sls.SlsTTLAmount = Convert.ToDecimal(dr["SlsTTLAmount"]);
            sls.SlsTTLKDV = Convert.ToDecimal(dr["SlsTTLKDV"]);
            sls.SlsTTLDiscount = Convert.ToDecimal(dr["SlsTTLDiscount"]);
            sls.SlsTTLGeneralAmount = Convert.ToDecimal(dr["SlsTTLGeneralAmount"]);
            sls.SlsInvoiceNo = dr["SlsInvoiceNo"].ToString();
            sls.SlsDetail = dr["SlsDetail"].ToString();
            sls.SlsIncType = dr["SlsIncType"].ToString();
            sls.SlsCreditDay = Convert.ToInt32(dr["SlsCreditDay"]);
            sls.SlsCreditCashAmount = Convert.ToDecimal(dr["SlsCreditCashAmount"]);
            sls.SlsChequebillID = Convert.ToInt32(dr["SlsChequebillID"]);
            sls.SlsRecPerson = dr["SlsRecPerson"].ToString();
            sls.SlsCreditDate = Convert.ToDateTime(dr["SlsCreditDate"]);
            sls.SlsCreditPayed = dr["SlsCreditPayed"].ToString();
            sls.SlsDeleted = dr["SlsDeleted"].ToString();
            sls.SlsCashPaymentInstallment = dr["SlsCashPaymentInstallment"].ToString();

            if (dr["SlsManuelDiscount"] != DBNull.Value)
            {
                sls.SlsManuelDiscount = Convert.ToDecimal(dr["SlsManuelDiscount"]);
            }
            else
            {
                sls.SlsManuelDiscount = 0;
            }
        }
        /// <summary>
        /// Reorders a day-first dotted string into an Access date literal at midnight, so an input
        /// shaped dd.MM.yyyy becomes "# MM/dd/yyyy 00:00:00 #". Split on '.' must yield at least
        /// three parts, otherwise the indexing throws IndexOutOfRangeException; the parts are not
        /// checked to be numbers.
        /// </summary>
        private static string ConvertAccessDateFormat(string trh)
        {
            string[] dt = trh.Split('.');
            return "# " + dt[1] + "/" + dt[0] + "/" + dt[2] + " 00:00:00 #";
        }
        /// <summary>
        /// Same reordering as ConvertAccessDateFormat, but with 23:59:59, so the result is the last
        /// second of the day and can serve as an inclusive upper bound.
        /// </summary>
        private static string ConvertAccessDateFormatSmall(string trh)
        {
            string[] dt = trh.Split('.');
            return "# " + dt[1] + "/" + dt[0] + "/" + dt[2] + " 23:59:59 #";
        }
        /// <summary>
        /// Keeps the day-first order and only appends a midnight time, so dd.MM.yyyy becomes
        /// "dd.MM.yyyy 00:00:00". The SQL Server and Access 2003 report branches pass this text as
        /// a string parameter and leave its interpretation to the database side. Fewer than three
        /// dotted parts throws IndexOutOfRangeException.
        /// </summary>
        private static string ConvertSqlDateFormat(string trh)
        {
            string[] dt = trh.Split('.');
            return dt[0] + "." + dt[1] + "." + dt[2] + " 00:00:00";
        }
        /// <summary>
        /// End-of-day partner of ConvertSqlDateFormat: it appends 23:59:59, so a begin/end pair
        /// built from the same day string covers that whole day.
        /// </summary>
        private static string ConvertSqlDateFormatSmall(string trh)
        {
            string[] dt = trh.Split('.');
            return dt[0] + "." + dt[1] + "." + dt[2] + " 23:59:59";
        }
        /// <summary>
        /// Builds a typed DateTime from a dd.MM.yyyy string with the given time: part two is the
        /// year, part one the month and part zero the day. The Access 97 branches bind the result
        /// as OleDbType.Date, so no text date format is involved. Non-numeric parts throw
        /// FormatException, an out-of-range month or day throws ArgumentOutOfRangeException, and
        /// nothing here catches either.
        /// </summary>
        private static DateTime ParseAccessDate(string trh, int hour, int minute, int second)
        {
            string[] dt = trh.Split('.');
            return new DateTime(Convert.ToInt32(dt[2]), Convert.ToInt32(dt[1]), Convert.ToInt32(dt[0]), hour, minute, second);
        }
        /// <summary>
        /// Adds one sale and returns true when the command ran without throwing. The affected row
        /// count is not checked and the new ID is not returned; GetC1SalesLastID is the method in
        /// this class that reads an ID back.
        /// </summary>
        public static bool InsertC1Sales(AccountingProject.Entity.C1Sales sls)
        {
            bool blnOprRslt = false;
            // An empty SQL Server connection string means the OleDb database is in use; every
            // public method repeats this same test.
            if (Tools.CnnStrSql != "")
            {
                //Sql
                string cashvalamnt = "";
                // Each amount is turned into text using the current culture, and any comma is
                // replaced by a dot. For example, a value written as 1234,5 under a comma-decimal
                // culture is sent as "1234.5". The other five amounts below follow the same
                // pattern.
                cashvalamnt = sls.SlsTTLAmount.ToString();
                cashvalamnt = cashvalamnt.Replace(",", ".");

                string kdvamnt = "";
                kdvamnt = sls.SlsTTLKDV.ToString();
                kdvamnt = kdvamnt.Replace(",", ".");

                string dscntamnt = "";
                dscntamnt = sls.SlsTTLDiscount.ToString();
                dscntamnt = dscntamnt.Replace(",", ".");

                string glbamnt = "";
                glbamnt = sls.SlsTTLGeneralAmount.ToString();
                glbamnt = glbamnt.Replace(",", ".");

                string cdtcshamnt = "";
                cdtcshamnt = sls.SlsCreditCashAmount.ToString();
                cdtcshamnt = cdtcshamnt.Replace(",", ".");

                string manueldscntamnt = "";
                manueldscntamnt = sls.SlsManuelDiscount.ToString();
                manueldscntamnt = manueldscntamnt.Replace(",", ".");

                // SqlClient binds these parameters by name, so their order does not matter here.
                // Null strings on the entity are passed as they are, unlike the Access 97 branch,
                // which substitutes empty strings.
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_InsertC1Sales");
                cmd.Parameters.AddWithValue("@slspaymet", sls.SlsPayMethod);
                cmd.Parameters.AddWithValue("@slsinvno", sls.SlsInvoiceNo);
                cmd.Parameters.AddWithValue("@slsdetail", sls.SlsDetail);
                cmd.Parameters.AddWithValue("@slsinctype", sls.SlsIncType);
                cmd.Parameters.AddWithValue("@slscrdtpayed", sls.SlsCreditPayed);
                cmd.Parameters.AddWithValue("@slsrecpers", sls.SlsRecPerson);
                cmd.Parameters.AddWithValue("@slscashpayins", sls.SlsCashPaymentInstallment);
                // The three dates are DateTime values bound directly, so this branch sends typed
                // dates, unlike the text dates of the Access 97 branch.
                cmd.Parameters.AddWithValue("@slsrecdate", sls.SlsRecDate);
                cmd.Parameters.AddWithValue("@slsdate", sls.SlsDate);
                cmd.Parameters.AddWithValue("@slscrdtdate", sls.SlsCreditDate);
                // Amounts go in as the normalized strings built above rather than as decimals.
                cmd.Parameters.AddWithValue("@slsttlamnt", cashvalamnt);
                cmd.Parameters.AddWithValue("@slsttlkdv", kdvamnt);
                cmd.Parameters.AddWithValue("@slsttldisc", dscntamnt);
                cmd.Parameters.AddWithValue("@slsttlgenamnt", glbamnt);
                cmd.Parameters.AddWithValue("@slscrdtcshamnt", cdtcshamnt);
                cmd.Parameters.AddWithValue("@slsmdisc", manueldscntamnt);
                cmd.Parameters.AddWithValue("@custid", sls.CustID);
                cmd.Parameters.AddWithValue("@slscrdtday", sls.SlsCreditDay);
                cmd.Parameters.AddWithValue("@slschqbilno", sls.SlsChequebillID);
                try
                {
                    // Opens only when closed, so a connection already left open is reused. The
                    // finally block closes it either way, leaving it closed after every call.
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    blnOprRslt = true;
                }
                catch (Exception err)
                {
                    blnOprRslt = false;
                    // The exception is shown to the user and then swallowed; the caller only sees
                    // false.
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Sales_Provider - InsertC1Sales Error:\n" + err.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                // A database file named Data.mdb selects the inline-SQL Access 97 path. Any other
                // OleDb database is expected to hold stored queries with the same names as the SQL
                // Server procedures.
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    //Access 2003
                    string cashvalamnt = "";
                    cashvalamnt = sls.SlsTTLAmount.ToString();
                    cashvalamnt = cashvalamnt.Replace(",", ".");

                    string kdvamnt = "";
                    kdvamnt = sls.SlsTTLKDV.ToString();
                    kdvamnt = kdvamnt.Replace(",", ".");

                    string dscntamnt = "";
                    dscntamnt = sls.SlsTTLDiscount.ToString();
                    dscntamnt = dscntamnt.Replace(",", ".");

                    string glbamnt = "";
                    glbamnt = sls.SlsTTLGeneralAmount.ToString();
                    glbamnt = glbamnt.Replace(",", ".");

                    string cdtcshamnt = "";
                    cdtcshamnt = sls.SlsCreditCashAmount.ToString();
                    cdtcshamnt = cdtcshamnt.Replace(",", ".");

                    string manueldscntamnt = "";
                    manueldscntamnt = sls.SlsManuelDiscount.ToString();
                    manueldscntamnt = manueldscntamnt.Replace(",", ".");

                    // OleDb ignores parameter names and binds by position, so these Add calls must
                    // stay in the same order as the parameters declared in the stored query
                    // sp_InsertC1Sales.
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_InsertC1Sales");
                    cmd.Parameters.AddWithValue("@slspaymet", sls.SlsPayMethod);
                    cmd.Parameters.AddWithValue("@slsinvno", sls.SlsInvoiceNo);
                    cmd.Parameters.AddWithValue("@slsdetail", sls.SlsDetail);
                    cmd.Parameters.AddWithValue("@slsinctype", sls.SlsIncType);
                    cmd.Parameters.AddWithValue("@slscrdtpayed", sls.SlsCreditPayed);
                    cmd.Parameters.AddWithValue("@slsrecpers", sls.SlsRecPerson);
                    cmd.Parameters.AddWithValue("@slscashpayins", sls.SlsCashPaymentInstallment);
                    // The DateTime values are added directly, so OleDb infers a date type from
                    // them rather than receiving text.
                    cmd.Parameters.AddWithValue("@slsrecdate", sls.SlsRecDate);
                    cmd.Parameters.AddWithValue("@slsdate", sls.SlsDate);
                    cmd.Parameters.AddWithValue("@slscrdtdate", sls.SlsCreditDate);
                    cmd.Parameters.AddWithValue("@slsttlamnt", cashvalamnt);
                    cmd.Parameters.AddWithValue("@slsttlkdv", kdvamnt);
                    cmd.Parameters.AddWithValue("@slsttldisc", dscntamnt);
                    cmd.Parameters.AddWithValue("@slsttlgenamnt", glbamnt);
                    cmd.Parameters.AddWithValue("@slscrdtcshamnt", cdtcshamnt);
                    cmd.Parameters.AddWithValue("@slsmdisc", manueldscntamnt);
                    cmd.Parameters.AddWithValue("@custid", sls.CustID);
                    cmd.Parameters.AddWithValue("@slscrdtday", sls.SlsCreditDay);
                    cmd.Parameters.AddWithValue("@slschqbilno", sls.SlsChequebillID);
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        cmd.ExecuteNonQuery();
                        blnOprRslt = true;
                    }
                    catch (Exception err)
                    {
                        blnOprRslt = false;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Sales_Provider - InsertC1Sales Error:\n" + err.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    //Access 97
                    string cashvalamnt = "";
                    // In this branch the amounts keep the current culture's decimal separator; no
                    // comma-to-dot replacement is done.
                    cashvalamnt = sls.SlsTTLAmount.ToString();
                    string kdvamnt = "";
                    kdvamnt = sls.SlsTTLKDV.ToString();
                    string dscntamnt = "";
                    dscntamnt = sls.SlsTTLDiscount.ToString();
                    string glbamnt = "";
                    glbamnt = sls.SlsTTLGeneralAmount.ToString();
                    string cdtcshamnt = "";
                    cdtcshamnt = sls.SlsCreditCashAmount.ToString();
                    string manueldscntamnt = "";
                    manueldscntamnt = sls.SlsManuelDiscount.ToString();

                    // CustID, SlsCreditDay and SlsChequebillID are written into the text as
                    // integers, and SlsDeleted is fixed at '0'. The remaining sixteen columns use
                    // ? placeholders, which OleDb fills strictly in the order of the Add calls
                    // that follow, from SlsRecDate through SlsManuelDiscount. Adding or moving a
                    // column means moving its Add call to the matching position.
                    OleDbCommand cmd = new OleDbCommand("insert into C1Sales(SlsRecDate,CustID,SlsDate,SlsPayMethod,SlsTTLAmount,SlsTTLKDV,SlsTTLDiscount,SlsTTLGeneralAmount,SlsInvoiceNo,SlsDetail,SlsIncType,SlsCreditDay,SlsCreditDate,SlsCreditPayed,SlsRecPerson,SlsDeleted,SlsCashPaymentInstallment,SlsCreditCashAmount,SlsChequebillID,SlsManuelDiscount) values(?," + sls.CustID + ",?,?,?,?,?,?,?,?,?," + sls.SlsCreditDay + ",?,?,?,'0',?,?," + sls.SlsChequebillID + ",?)", cnn);
                    // Dates are sent as text formatted by the current culture rather than as typed
                    // date parameters, which leaves the conversion to the database engine.
                    cmd.Parameters.AddWithValue("@slsrecdate", sls.SlsRecDate.ToString());
                    cmd.Parameters.AddWithValue("@slsdate", sls.SlsDate.ToString());
                    // The ?? "" in this and each later optional text column stores an empty string
                    // instead of passing a null value.
                    cmd.Parameters.AddWithValue("@slspaymet", sls.SlsPayMethod ?? "");
                    cmd.Parameters.AddWithValue("@slsttlamnt", cashvalamnt);
                    cmd.Parameters.AddWithValue("@slsttlkdv", kdvamnt);
                    cmd.Parameters.AddWithValue("@slsttldisc", dscntamnt);
                    cmd.Parameters.AddWithValue("@slsttlgenamnt", glbamnt);
                    cmd.Parameters.AddWithValue("@slsinvno", sls.SlsInvoiceNo ?? "");
                    cmd.Parameters.AddWithValue("@slsdetail", sls.SlsDetail ?? "");
                    cmd.Parameters.AddWithValue("@slsinctype", sls.SlsIncType ?? "");
                    cmd.Parameters.AddWithValue("@slscrdtdate", sls.SlsCreditDate.ToString());
                    cmd.Parameters.AddWithValue("@slscrdtpayed", sls.SlsCreditPayed ?? "");
                    cmd.Parameters.AddWithValue("@slsrecpers", sls.SlsRecPerson ?? "");
                    cmd.Parameters.AddWithValue("@slscashpayins", sls.SlsCashPaymentInstallment ?? "");
                    cmd.Parameters.AddWithValue("@slscrdtcshamnt", cdtcshamnt);
                    cmd.Parameters.AddWithValue("@slsmdisc", manueldscntamnt);
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        cmd.ExecuteNonQuery();
                        blnOprRslt = true;
                    }
                    catch (Exception err)
                    {
                        blnOprRslt = false;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Sales_Provider - InsertC1Sales Error:\n" + err.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
            }
            // Stays false unless the chosen branch completed its command.
            return blnOprRslt;
        }
        /// <summary>
        /// Overwrites the sale identified by sls.ID with the entity's values. As with the insert,
        /// true only means the command did not throw; in the Access 97 branch, an ID that matches
        /// no row still returns true.
        /// </summary>
        public static bool UpdateC1Sales(AccountingProject.Entity.C1Sales sls)
        {
            bool blnOprRslt = false;
            if (Tools.CnnStrSql != "")
            {
                //Sql
                
                string cashvalamnt = "";
                // Same comma-to-dot normalization as in InsertC1Sales, applied to all six amounts.
                cashvalamnt = sls.SlsTTLAmount.ToString();
                cashvalamnt = cashvalamnt.Replace(",", ".");

                string kdvamnt = "";
                kdvamnt = sls.SlsTTLKDV.ToString();
                kdvamnt = kdvamnt.Replace(",", ".");

                string dscntamnt = "";
                dscntamnt = sls.SlsTTLDiscount.ToString();
                dscntamnt = dscntamnt.Replace(",", ".");

                string glbamnt = "";
                glbamnt = sls.SlsTTLGeneralAmount.ToString();
                glbamnt = glbamnt.Replace(",", ".");

                string cdtcshamnt = "";
                cdtcshamnt = sls.SlsCreditCashAmount.ToString();
                cdtcshamnt = cdtcshamnt.Replace(",", ".");

                string manueldscntamnt = "";
                manueldscntamnt = sls.SlsManuelDiscount.ToString();
                manueldscntamnt = manueldscntamnt.Replace(",", ".");

                // Takes the same parameters as the insert, plus @id for the target row; by-name
                // binding makes @id's position irrelevant here.
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_UpdateC1Sales");
                cmd.Parameters.AddWithValue("@slspaymet", sls.SlsPayMethod);
                cmd.Parameters.AddWithValue("@slsinvno", sls.SlsInvoiceNo);
                cmd.Parameters.AddWithValue("@slsdetail", sls.SlsDetail);
                cmd.Parameters.AddWithValue("@slsinctype", sls.SlsIncType);
                cmd.Parameters.AddWithValue("@slscrdtpayed", sls.SlsCreditPayed);
                cmd.Parameters.AddWithValue("@slsrecpers", sls.SlsRecPerson);
                cmd.Parameters.AddWithValue("@slscashpayins", sls.SlsCashPaymentInstallment);
                cmd.Parameters.AddWithValue("@slsrecdate", sls.SlsRecDate);
                cmd.Parameters.AddWithValue("@slsdate", sls.SlsDate);
                cmd.Parameters.AddWithValue("@slscrdtdate", sls.SlsCreditDate);
                cmd.Parameters.AddWithValue("@slsttlamnt", cashvalamnt);
                cmd.Parameters.AddWithValue("@slsttlkdv", kdvamnt);
                cmd.Parameters.AddWithValue("@slsttldisc", dscntamnt);
                cmd.Parameters.AddWithValue("@slsttlgenamnt", glbamnt);
                cmd.Parameters.AddWithValue("@slscrdtcshamnt", cdtcshamnt);
                cmd.Parameters.AddWithValue("@slsmdisc", manueldscntamnt);
                cmd.Parameters.AddWithValue("@custid", sls.CustID);
                cmd.Parameters.AddWithValue("@slscrdtday", sls.SlsCreditDay);
                cmd.Parameters.AddWithValue("@slschqbilno", sls.SlsChequebillID);
                cmd.Parameters.AddWithValue("@id", sls.ID);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    blnOprRslt = true;
                }
                catch (Exception err)
                {
                    blnOprRslt = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Sales_Provider - UpdateC1Sales Error:\n" + err.Message);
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
                    //Access 2003
                    
                    string cashvalamnt = "";
                    cashvalamnt = sls.SlsTTLAmount.ToString();
                    cashvalamnt = cashvalamnt.Replace(",", ".");

                    string kdvamnt = "";
                    kdvamnt = sls.SlsTTLKDV.ToString();
                    kdvamnt = kdvamnt.Replace(",", ".");

                    string dscntamnt = "";
                    dscntamnt = sls.SlsTTLDiscount.ToString();
                    dscntamnt = dscntamnt.Replace(",", ".");

                    string glbamnt = "";
                    glbamnt = sls.SlsTTLGeneralAmount.ToString();
                    glbamnt = glbamnt.Replace(",", ".");

                    string cdtcshamnt = "";
                    cdtcshamnt = sls.SlsCreditCashAmount.ToString();
                    cdtcshamnt = cdtcshamnt.Replace(",", ".");

                    string manueldscntamnt = "";
                    manueldscntamnt = sls.SlsManuelDiscount.ToString();
                    manueldscntamnt = manueldscntamnt.Replace(",", ".");

                    // OleDb binds by position, and @id is added last, so the stored query
                    // sp_UpdateC1Sales must declare its ID parameter last as well.
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_UpdateC1Sales");
                    cmd.Parameters.AddWithValue("@slspaymet", sls.SlsPayMethod);
                    cmd.Parameters.AddWithValue("@slsinvno", sls.SlsInvoiceNo);
                    cmd.Parameters.AddWithValue("@slsdetail", sls.SlsDetail);
                    cmd.Parameters.AddWithValue("@slsinctype", sls.SlsIncType);
                    cmd.Parameters.AddWithValue("@slscrdtpayed", sls.SlsCreditPayed);
                    cmd.Parameters.AddWithValue("@slsrecpers", sls.SlsRecPerson);
                    cmd.Parameters.AddWithValue("@slscashpayins", sls.SlsCashPaymentInstallment);
                    cmd.Parameters.AddWithValue("@slsrecdate", sls.SlsRecDate);
                    cmd.Parameters.AddWithValue("@slsdate", sls.SlsDate);
                    cmd.Parameters.AddWithValue("@slscrdtdate", sls.SlsCreditDate);
                    cmd.Parameters.AddWithValue("@slsttlamnt", cashvalamnt);
                    cmd.Parameters.AddWithValue("@slsttlkdv", kdvamnt);
                    cmd.Parameters.AddWithValue("@slsttldisc", dscntamnt);
                    cmd.Parameters.AddWithValue("@slsttlgenamnt", glbamnt);
                    cmd.Parameters.AddWithValue("@slscrdtcshamnt", cdtcshamnt);
                    cmd.Parameters.AddWithValue("@slsmdisc", manueldscntamnt);
                    cmd.Parameters.AddWithValue("@custid", sls.CustID);
                    cmd.Parameters.AddWithValue("@slscrdtday", sls.SlsCreditDay);
                    cmd.Parameters.AddWithValue("@slschqbilno", sls.SlsChequebillID);
                    cmd.Parameters.AddWithValue("@id", sls.ID);
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        cmd.ExecuteNonQuery();
                        blnOprRslt = true;
                    }
                    catch (Exception err)
                    {
                        blnOprRslt = false;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Sales_Provider - UpdateC1Sales Error:\n" + err.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    //Access 97
                    
                    string cashvalamnt = "";
                    // No decimal-separator normalization in this branch, matching the Access 97
                    // insert.
                    cashvalamnt = sls.SlsTTLAmount.ToString();
                    string kdvamnt = "";
                    kdvamnt = sls.SlsTTLKDV.ToString();
                    string dscntamnt = "";
                    dscntamnt = sls.SlsTTLDiscount.ToString();
                    string glbamnt = "";
                    glbamnt = sls.SlsTTLGeneralAmount.ToString();
                    string cdtcshamnt = "";
                    cdtcshamnt = sls.SlsCreditCashAmount.ToString();
                    string manueldscntamnt = "";
                    manueldscntamnt = sls.SlsManuelDiscount.ToString();

                    // ID, CustID, SlsCreditDay and SlsChequebillID are concatenated as integers,
                    // and the fourteen ? placeholders are filled in Add order starting with
                    // SlsDate. This statement does not touch SlsRecDate, SlsDeleted or
                    // SlsCashPaymentInstallment, so those columns keep their stored values; the
                    // installment column has its own update method.
                    OleDbCommand cmd = new OleDbCommand("update C1Sales set CustID=" + sls.CustID + ",SlsDate=?,SlsPayMethod=?,SlsTTLAmount=?,SlsTTLKDV=?,SlsTTLDiscount=?,SlsTTLGeneralAmount=?,SlsInvoiceNo=?,SlsDetail=?,SlsIncType=?,SlsCreditDay=" + sls.SlsCreditDay + ",SlsCreditDate=?,SlsCreditPayed=?,SlsRecPerson=?,SlsCreditCashAmount=?,SlsChequebillID=" + sls.SlsChequebillID + ",SlsManuelDiscount=? where ID=" + sls.ID, cnn);
                    cmd.Parameters.AddWithValue("@slsdate", sls.SlsDate.ToString());
                    cmd.Parameters.AddWithValue("@slspaymet", sls.SlsPayMethod ?? "");
                    cmd.Parameters.AddWithValue("@slsttlamnt", cashvalamnt);
                    cmd.Parameters.AddWithValue("@slsttlkdv", kdvamnt);
                    cmd.Parameters.AddWithValue("@slsttldisc", dscntamnt);
                    cmd.Parameters.AddWithValue("@slsttlgenamnt", glbamnt);
                    cmd.Parameters.AddWithValue("@slsinvno", sls.SlsInvoiceNo ?? "");
                    cmd.Parameters.AddWithValue("@slsdetail", sls.SlsDetail ?? "");
                    cmd.Parameters.AddWithValue("@slsinctype", sls.SlsIncType ?? "");
                    cmd.Parameters.AddWithValue("@slscrdtdate", sls.SlsCreditDate.ToString());
                    cmd.Parameters.AddWithValue("@slscrdtpayed", sls.SlsCreditPayed ?? "");
                    cmd.Parameters.AddWithValue("@slsrecpers", sls.SlsRecPerson ?? "");
                    cmd.Parameters.AddWithValue("@slscrdtcshamnt", cdtcshamnt);
                    cmd.Parameters.AddWithValue("@slsmdisc", manueldscntamnt);
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        cmd.ExecuteNonQuery();
                        blnOprRslt = true;
                    }
                    catch (Exception err)
                    {
                        blnOprRslt = false;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Sales_Provider - UpdateC1Sales Error:\n" + err.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
            }
            return blnOprRslt;
        }


        /// <summary>
        /// Sets only SlsCreditPayed for one sale to the given text. The Access 97 queries of
        /// GetC1SalesTracing and GetC1SalesByCustIDandSlsCreditNotPayed list a row only while this
        /// column is '0', so writing any other value drops the sale from those lists in that
        /// branch.
        /// </summary>
        public static bool UpdateC1SalesSlsCreditPayed(int slsid, string str0or1)
        {
            bool blnOprRslt = false;
            if (Tools.CnnStrSql != "")
            {
                //Sql
               SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_UpdateC1SalesSlsCreditPayed");
                // Bound by name on SQL Server; a null str0or1 is passed through unchanged.
                cmd.Parameters.AddWithValue("@slscrdtpayed", str0or1);
                cmd.Parameters.AddWithValue("@id", slsid);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    blnOprRslt = true;
                }
                catch (Exception err)
                {
                    blnOprRslt = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Sales_Provider - UpdateC1SalesSlsCreditPayed Error:\n" + err.Message);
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
                    //Access 2003
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_UpdateC1SalesSlsCreditPayed");
                    // The value comes first and the ID second, which is the order the stored query
                    // must expect under positional binding.
                    cmd.Parameters.AddWithValue("@slscrdtpayed", str0or1);
                    cmd.Parameters.AddWithValue("@id", slsid);
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        cmd.ExecuteNonQuery();
                        blnOprRslt = true;
                    }
                    catch (Exception err)
                    {
                        blnOprRslt = false;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Sales_Provider - UpdateC1SalesSlsCreditPayed Error:\n" + err.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    //Access 97
                    OleDbCommand cmd = new OleDbCommand("update C1Sales set SlsCreditPayed=? where ID=" + slsid, cnn);
                    // Only the new value is a parameter; the ID is concatenated into the text as
                    // an integer. A null value is stored as an empty string.
                    cmd.Parameters.AddWithValue("@slscrdtpayed", str0or1 ?? "");
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        cmd.ExecuteNonQuery();
                        blnOprRslt = true;
                    }
                    catch (Exception err)
                    {
                        blnOprRslt = false;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Sales_Provider - UpdateC1SalesSlsCreditPayed Error:\n" + err.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
            }
            return blnOprRslt;
        }

        /// <summary>
        /// Sets only SlsCashPaymentInstallment for one sale, following the same three-branch
        /// pattern as UpdateC1SalesSlsCreditPayed. In the Access 97 branch this is the only method
        /// here that changes that column, because UpdateC1Sales leaves it out there.
        /// </summary>
        public static bool UpdateC1SalesSlsCashPaymentInstallment(int slsid,string slscshpayins)
        {
            bool blnOprRslt = false;
            if (Tools.CnnStrSql != "")
            {
                //Sql
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_UpdateC1SalesSlsCashPaymentInstallment");
                cmd.Parameters.AddWithValue("@slscashpayins", slscshpayins);
                cmd.Parameters.AddWithValue("@id", slsid);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    blnOprRslt = true;
                }
                catch (Exception err)
                {
                    blnOprRslt = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Sales_Provider - UpdateC1SalesSlsCashPaymentInstallment Error:\n" + err.Message);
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
                    //Access 2003
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_UpdateC1SalesSlsCashPaymentInstallment");
                    // Positional order again: the value first, then the ID.
                    cmd.Parameters.AddWithValue("@slscashpayins", slscshpayins);
                    cmd.Parameters.AddWithValue("@id", slsid);
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        cmd.ExecuteNonQuery();
                        blnOprRslt = true;
                    }
                    catch (Exception err)
                    {
                        blnOprRslt = false;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Sales_Provider - UpdateC1SalesSlsCashPaymentInstallment Error:\n" + err.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    //Access 97
                    OleDbCommand cmd = new OleDbCommand("update C1Sales set SlsCashPaymentInstallment=? where ID=" + slsid, cnn);
                    // A null value is stored as an empty string; the ID goes into the text as an
                    // integer.
                    cmd.Parameters.AddWithValue("@slscashpayins", slscshpayins ?? "");
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        cmd.ExecuteNonQuery();
                        blnOprRslt = true;
                    }
                    catch (Exception err)
                    {
                        blnOprRslt = false;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Sales_Provider - UpdateC1SalesSlsCashPaymentInstallment Error:\n" + err.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
            }
            return blnOprRslt;
        }
        
        /// <summary>
        /// Removes one sale by ID and returns true when the command did not throw. The Access 97
        /// branch issues a plain DELETE, so the row is removed rather than flagged through
        /// SlsDeleted; the other two branches leave the effect to sp_DelC1Sales. Rows in
        /// C1SalesProductsRelation are not touched by this method.
        /// </summary>
        public static bool DelC1Sales(int slsid)
        {
            bool blnOprRslt = false;
            if (Tools.CnnStrSql != "")
            {
                //Sql
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_DelC1Sales");
                cmd.Parameters.AddWithValue("@id", slsid);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    blnOprRslt = true;
                }
                catch (Exception err)
                {
                    blnOprRslt = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Sales_Provider - DelC1Sales Error:\n" + err.Message);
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
                    //Access 2003
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_DelC1Sales");
                    cmd.Parameters.AddWithValue("@id", slsid);
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        cmd.ExecuteNonQuery();
                        blnOprRslt = true;
                    }
                    catch (Exception err)
                    {
                        blnOprRslt = false;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Sales_Provider - DelC1Sales Error:\n" + err.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    //Access 97
                    OleDbCommand cmd = new OleDbCommand("delete from C1Sales where ID=" + slsid, cnn);
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        cmd.ExecuteNonQuery();
                        blnOprRslt = true;
                    }
                    catch (Exception err)
                    {
                        blnOprRslt = false;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Sales_Provider - DelC1Sales Error:\n" + err.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
            }
            return blnOprRslt;
        }
        /// <summary>
        /// Looks up one sale by ID. Each row read builds a fresh entity and overwrites sls, so with
        /// several matches the last one wins, and with none the result stays null. A failure while
        /// reading or mapping also yields null, after a message box, so null alone does not tell
        /// the caller which case occurred.
        /// </summary>
        public static AccountingProject.Entity.C1Sales GetC1SalesByID(int recid)
        {
            AccountingProject.Entity.C1Sales sls = null;
            if (Tools.CnnStrSql != "")
            {
                //Sql
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1SalesByID");
                cmd.Parameters.AddWithValue("@id", recid);
                SqlDataReader dr = null; ;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        sls = new AccountingProject.Entity.C1Sales();
                        // The SQL Server branch uses the SqlDataReader mapper; both OleDb branches
                        // use C1SalesDetails.
                        C1SalesDetailsSql(sls, dr);
                    }
                }
                catch (Exception err)
                {
                    sls = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Sales_Provider - GetC1SalesByID Error:\n" + err.Message);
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
                    //Access 2003
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetC1SalesByID");
                    cmd.Parameters.AddWithValue("@id", recid);
                    OleDbDataReader dr = null; ;
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        dr = cmd.ExecuteReader();
                        while (dr.Read())
                        {
                            sls = new AccountingProject.Entity.C1Sales();
                            C1SalesDetails(sls, dr);
                        }
                    }
                    catch (Exception err)
                    {
                        sls = null;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Sales_Provider - GetC1SalesByID Error:\n" + err.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    //Access 97
                    OleDbCommand cmd = new OleDbCommand("Select * from C1Sales where ID=" + recid, cnn);
                    OleDbDataReader dr = null; ;
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        dr = cmd.ExecuteReader();
                        while (dr.Read())
                        {
                            sls = new AccountingProject.Entity.C1Sales();
                            C1SalesDetails(sls, dr);
                        }
                    }
                    catch (Exception err)
                    {
                        sls = null;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Sales_Provider - GetC1SalesByID Error:\n" + err.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
            }
            return sls;
        }

        /// <summary>
        /// Finds the sale whose SlsChequebillID and SlsPayMethod both match. It uses the same
        /// last-row-wins loop as GetC1SalesByID and returns null when nothing matches or an error
        /// occurs. The Access 97 query does not filter on SlsDeleted.
        /// </summary>
        public static AccountingProject.Entity.C1Sales GetC1SalesBySlsChequebillIDandSlsPayMethod(int cvid, string slspaymtd)
        {
            AccountingProject.Entity.C1Sales sls = null;
            if (Tools.CnnStrSql != "")
            {
                //Sql
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1SalesBySlsChequebillIDandSlsPayMethod");
                cmd.Parameters.AddWithValue("@slspaymet", slspaymtd);
                cmd.Parameters.AddWithValue("@slschqbilno", cvid);
                SqlDataReader dr = null; ;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        sls = new AccountingProject.Entity.C1Sales();
                        C1SalesDetailsSql(sls, dr);
                    }
                }
                catch (Exception err)
                {
                    sls = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Sales_Provider - GetC1SalesByID Error:\n" + err.Message);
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
                    //Access 2003
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetC1SalesBySlsChequebillIDandSlsPayMethod");
                    // The payment method comes first and then the SlsChequebillID value, which is
                    // the positional order the stored query must expect.
                    cmd.Parameters.AddWithValue("@slspaymet", slspaymtd);
                    cmd.Parameters.AddWithValue("@slschqbilno", cvid);
                    OleDbDataReader dr = null; ;
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        dr = cmd.ExecuteReader();
                        while (dr.Read())
                        {
                            sls = new AccountingProject.Entity.C1Sales();
                            C1SalesDetails(sls, dr);
                        }
                    }
                    catch (Exception err)
                    {
                        sls = null;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Sales_Provider - GetC1SalesByID Error:\n" + err.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    //Access 97
                    OleDbCommand cmd = new OleDbCommand("Select * from C1Sales where SlsChequebillID=" + cvid + " and SlsPayMethod=?", cnn);
                    cmd.Parameters.AddWithValue("@slspaymet", slspaymtd ?? "");
                    OleDbDataReader dr = null; ;
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        dr = cmd.ExecuteReader();
                        while (dr.Read())
                        {
                            sls = new AccountingProject.Entity.C1Sales();
                            C1SalesDetails(sls, dr);
                        }
                    }
                    catch (Exception err)
                    {
                        sls = null;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Sales_Provider - GetC1SalesByID Error:\n" + err.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
            }
            return sls;
        }

        /// <summary>
        /// Returns the ID from the last row the query yields, or 0 when it yields nothing. Any
        /// exception is swallowed without a message and also gives 0, so 0 means either no row or a
        /// failure. In the Access 97 branch the query returns the highest ID among rows whose
        /// SlsDeleted is '0'.
        /// </summary>
        public static int GetC1SalesLastID()
        {
            int lastrecid = 0;
            if (Tools.CnnStrSql != "")
            {
                //Sql
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1SalesLastID");
                SqlDataReader dr = null; ;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        // Overwritten on each row, so only the final row read counts.
                        lastrecid = Convert.ToInt32(dr["ID"]);
                    }
                }
                catch (Exception)
                {
                    // Silent: no message box is shown, unlike the other reading methods.
                    lastrecid = 0;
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
                    //Access 2003
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetC1SalesLastID");
                    OleDbDataReader dr = null; ;
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        dr = cmd.ExecuteReader();
                        while (dr.Read())
                        {
                            lastrecid = Convert.ToInt32(dr["ID"]);
                        }
                    }
                    catch (Exception)
                    {
                        lastrecid = 0;
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    //Access 97
                    OleDbCommand cmd = new OleDbCommand("Select TOP 1 ID from C1Sales where SlsDeleted='0' order by ID desc", cnn);
                    OleDbDataReader dr = null; ;
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        dr = cmd.ExecuteReader();
                        while (dr.Read())
                        {
                            lastrecid = Convert.ToInt32(dr["ID"]);
                        }
                    }
                    catch (Exception)
                    {
                        lastrecid = 0;
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
            }
            return lastrecid;
        }

        /// <summary>
        /// Lists sales still open for collection, then adds two display columns. No try/catch
        /// surrounds Fill, so a failed query throws to the caller. DataAdapter.Fill opens the
        /// connection if it is closed and closes it again afterwards, which is why these DataTable
        /// methods need no explicit Open or Close.
        /// </summary>
        public static DataTable GetC1SalesTracing()
        {
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                //Sql
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1SalesTracing");
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    //Access 2003
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetC1SalesTracing");
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
                else
                {
                    //Access 97
                    OleDbCommand cmd = new OleDbCommand("Select sls.ID,sls.SlsDate,sls.SlsTTLGeneralAmount,sls.SlsCreditDate,sls.SlsCreditPayed,sls.SlsDeleted,cst.CustCode,cst.CustTitle from C1Sales sls inner join C1Customers cst on sls.CustID=cst.ID where sls.SlsDeleted='0' and sls.SlsCreditPayed='0' ", cnn);
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
            }
            if (dt != null)
            {
                // The extra columns are added only when rows came back, so an empty result has no
                // RemainingDays or ImgTracing column.
                if (dt.Rows.Count > 0)
                {
                    // RemainingDays is stored as a string, so a past due date appears as text such
                    // as "-2".
                    dt.Columns.Add("RemainingDays", System.Type.GetType("System.String"));
                    dt.Columns.Add("ImgTracing", System.Type.GetType("System.String"));
                    string imgpath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, @"Icon\");

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // The direct cast requires SlsCreditDate to be a non-null date in every
                        // row; DBNull here throws InvalidCastException.
                        DateTime dtcrddt = (DateTime)dt.Rows[i]["SlsCreditDate"];
                        DateTime rnjdt = DateTime.Now;
                        // TimeSpan.Days truncates toward zero, and then one is added. A credit
                        // date 2 days 12 hours ahead gives 2 + 1 = 3, one 5 hours ahead gives 0 +
                        // 1 = 1, one 5 hours past gives 0 + 1 = 1, and one 30 hours past gives -1
                        // + 1 = 0. The current time is part of the calculation, so the figure can
                        // change during the day.
                        TimeSpan ts1 = dtcrddt - rnjdt;
                        dt.Rows[i]["RemainingDays"] = (ts1.Days + 1).ToString();
                        // Every row gets the same string: the Icon folder under the application's
                        // startup path, followed by a backslash.
                        dt.Rows[i]["ImgTracing"] = imgpath + @"\";
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// Lists sales with one row per product line and adds a computed line total and a grouping
        /// label. As in the other DataTable methods, query errors propagate to the caller. The
        /// Access 97 query joins each sale to its customer, its product-relation rows and each
        /// product, so a sale without product lines does not appear.
        /// </summary>
        public static DataTable GetC1SalesListAll()
        {
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                //Sql
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1SalesListAll");
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    //Access 2003
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetC1SalesListAll");
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
                else
                {
                    //Access 97
                    OleDbCommand cmd = new OleDbCommand("Select sls.ID,sls.SlsDate,sls.SlsTTLGeneralAmount,sls.SlsInvoiceNo,sls.SlsIncType,sls.SlsDeleted,cst.CustCode,cst.CustTitle,slsprdctrel.SlsPrdctPCount,prdct.PrdctAmount,prdct.PrdctCode,prdct.PrdctName from (((C1Sales sls inner join C1Customers cst on sls.CustID=cst.ID) inner join C1SalesProductsRelation slsprdctrel on slsprdctrel.SlsPrdctSID=sls.ID) inner join C1Products prdct on prdct.ID=slsprdctrel.SlsPrdctPID) where sls.SlsDeleted='0' ", cnn);
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
            }
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    // Added only for non-empty results, as in GetC1SalesTracing.
                    dt.Columns.Add("GridPrdctAmount", System.Type.GetType("System.Decimal"));
                    dt.Columns.Add("GroupSales", System.Type.GetType("System.String"));

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // These are unboxing casts, so PrdctAmount must come back as exactly
                        // decimal and SlsPrdctPCount as exactly int, or InvalidCastException is
                        // thrown. For example, a product amount of 12.50 with a count of 4 gives a
                        // GridPrdctAmount of 50.00.
                        decimal prdctamt = (decimal)dt.Rows[i]["PrdctAmount"];
                        int slsprdctpcnt = (int)dt.Rows[i]["SlsPrdctPCount"];
                        decimal prdctamttotal = prdctamt * (decimal)slsprdctpcnt;
                        dt.Rows[i]["GridPrdctAmount"] = prdctamttotal;
                        // Joins the customer code, customer title, SlsInvoiceNo, SlsIncType and
                        // the sale total with dashes. Every product line of the same sale
                        // therefore gets the same label, and a grid can group the lines under it.
                        // DBNull fields contribute an empty string to the concatenation.
                        dt.Rows[i]["GroupSales"] = dt.Rows[i]["CustCode"] + "-" + dt.Rows[i]["CustTitle"] + "-" + dt.Rows[i]["SlsInvoiceNo"] + "-" + dt.Rows[i]["SlsIncType"] + "-" + dt.Rows[i]["SlsTTLGeneralAmount"];
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// One row per sale with its customer code and title, restricted to non-deleted rows in the
        /// Access 97 branch. Unlike GetC1SalesListAll, it has no product join and adds no computed
        /// columns.
        /// </summary>
        public static DataTable GetAllC1SalesList()
        {
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                //Sql
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1SalesList");
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    //Access 2003
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetAllC1SalesList");
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
                else
                {
                    //Access 97
                    OleDbCommand cmd = new OleDbCommand("Select sls.ID,sls.SlsDate,sls.SlsTTLGeneralAmount,sls.SlsInvoiceNo,sls.SlsIncType,sls.SlsPayMethod,sls.SlsDeleted,cst.CustCode,cst.CustTitle from (C1Sales sls inner join C1Customers cst on sls.CustID=cst.ID) where sls.SlsDeleted='0' ", cnn);
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
            }
            return dt;
        }

        /// <summary>
        /// Same shape as GetAllC1SalesList plus CustID, restricted to one customer. In the Access
        /// 97 branch the customer ID is concatenated into the text as an integer.
        /// </summary>
        public static DataTable GetAllC1SalesByCustID(int cstid)
        {
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                //Sql
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1SalesByCustID");
                cmd.Parameters.AddWithValue("@custid", cstid);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    //Access 2003
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetAllC1SalesByCustID");
                    cmd.Parameters.AddWithValue("@custid", cstid);
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
                else
                {
                    //Access 97
                    OleDbCommand cmd = new OleDbCommand("Select sls.ID,sls.SlsDate,sls.SlsTTLGeneralAmount,sls.CustID,sls.SlsInvoiceNo,sls.SlsIncType,sls.SlsPayMethod,sls.SlsDeleted,cst.CustCode,cst.CustTitle from (C1Sales sls inner join C1Customers cst on sls.CustID=cst.ID) where sls.SlsDeleted='0' and sls.CustID=" + cstid, cnn);
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
            }
            return dt;
        }

        /// <summary>
        /// Sums SlsTTLGeneralAmount over sales with the given SlsIncType and returns the total as a
        /// decimal, or 0 when there is nothing to read. Only the conversion is guarded, so errors
        /// from the query itself propagate. The Access 97 query does not exclude rows flagged
        /// through SlsDeleted.
        /// </summary>
        public static decimal GetC1SalesSumSlsTTLGeneralAmountBySlsIncType(string exinctype)
        {
            decimal sumamnt = 0;
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                //Sql
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1SalesSumSlsTTLGeneralAmountBySlsIncType");
                cmd.Parameters.AddWithValue("@slsinctype", exinctype);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    //Access 2003
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetC1SalesSumSlsTTLGeneralAmountBySlsIncType");
                    cmd.Parameters.AddWithValue("@slsinctype", exinctype);
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
                else
                {
                    //Access 97
                    OleDbCommand cmd = new OleDbCommand("select sum(SlsTTLGeneralAmount) as ttl  from C1Sales where SlsIncType=?", cnn);
                    cmd.Parameters.AddWithValue("@slsinctype", exinctype ?? "");
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
            }
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    // SUM over no matching rows returns one row whose ttl is NULL;
                    // Convert.ToDecimal throws on DBNull, and the catch turns that into 0. Every
                    // back end's result must name the column ttl.
                    try
                    {
                        sumamnt = Convert.ToDecimal(dt.Rows[0]["ttl"]);
                    }
                    catch (Exception)
                    {
                        sumamnt = 0;
                    }
                }
            }
            return sumamnt;
        }

        /// <summary>
        /// Returns raw C1Sales rows for one customer whose SlsCreditPayed is still '0' and that are
        /// not flagged deleted (per the Access 97 query). The rows come back as a DataTable rather
        /// than as entities.
        /// </summary>
        public static DataTable GetC1SalesByCustIDandSlsCreditNotPayed(int cstid)
        {
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                //Sql
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1SalesByCustIDandSlsCreditNotPayed");
                cmd.Parameters.AddWithValue("@custid", cstid);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    //Access 2003
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetC1SalesByCustIDandSlsCreditNotPayed");
                    cmd.Parameters.AddWithValue("@custid", cstid);
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
                else
                {
                    //Access 97
                    OleDbCommand cmd = new OleDbCommand("Select * from C1Sales where SlsDeleted='0' and SlsCreditPayed='0' and CustID=" + cstid, cnn);
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
            }
            return dt;
        }

        /// <summary>
        /// Chart data: total SlsTTLGeneralAmount per customer for sales in the given range, with
        /// begindate and enddate as dd.MM.yyyy strings. The SQL Server and Access 2003 branches
        /// send day-first text bounds at 00:00:00 and 23:59:59; the Access 97 branch sends typed
        /// dates for the same two instants.
        /// </summary>
        public static DataTable GetC1SalesReportChartMenu1(string begindate, string enddate)
        {
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                //Sql
                string btrh = ConvertSqlDateFormat(begindate);
                string etrh = ConvertSqlDateFormatSmall(enddate);
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1SalesReportChartMenu1");
                cmd.Parameters.AddWithValue("@btrh", btrh);
                cmd.Parameters.AddWithValue("@etrh", etrh);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    //Access 2003
                    string btrh = ConvertSqlDateFormat(begindate);
                    string etrh = ConvertSqlDateFormatSmall(enddate);
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetC1SalesReportChartMenu1");
                    cmd.Parameters.AddWithValue("@btrh", btrh);
                    cmd.Parameters.AddWithValue("@etrh", etrh);
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
                else
                {
                    //Access 97
                    DateTime btrh = ParseAccessDate(begindate, 0, 0, 0);
                    DateTime etrh = ParseAccessDate(enddate, 23, 59, 59);
                    // This query takes the first 5 groups in descending order of total amount, and
                    // does not filter on SlsDeleted. Access TOP also returns any rows that tie
                    // with the fifth.
                    OleDbCommand cmd = new OleDbCommand("Select top 5 sum(SlsTTLGeneralAmount) as ttl,CustID from C1Sales where SlsDate between ? and ? group by CustID order by sum(SlsTTLGeneralAmount) desc", cnn);
                    // Bound in order: the first ? is the start of the begin day and the second is
                    // the last second of the end day; BETWEEN includes both.
                    cmd.Parameters.Add("@btrh", OleDbType.Date).Value = btrh;
                    cmd.Parameters.Add("@etrh", OleDbType.Date).Value = etrh;
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
            }
            return dt;
        }

        /// <summary>
        /// Top five customers by total SlsTTLGeneralAmount with no date limit. The Access 97 query
        /// filters neither by date nor by SlsDeleted.
        /// </summary>
        public static DataTable GetC1SalesReportChartMenu1First()
        {
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                //Sql
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1SalesReportChartMenu1First");
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    //Access 2003
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetC1SalesReportChartMenu1First");
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
                else
                {
                    //Access 97
                    OleDbCommand cmd = new OleDbCommand("select top 5 sum(SlsTTLGeneralAmount) as ttl,CustID  from C1Sales  group by CustID order by sum(SlsTTLGeneralAmount) desc", cnn);
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
            }
            return dt;
        }

        /// <summary>
        /// Top twenty customers by total SlsTTLGeneralAmount over all dates. Unlike the top-five
        /// chart query, the Access 97 query skips rows flagged deleted.
        /// </summary>
        public static DataTable GetC1SalesReportListMenu1Top20()
        {
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                //Sql
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1SalesReportListMenu1Top20");
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    //Access 2003
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetC1SalesReportListMenu1Top20");
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
                else
                {
                    //Access 97
                    OleDbCommand cmd = new OleDbCommand("select top 20 sum(SlsTTLGeneralAmount) as ttl,CustID  from C1Sales where SlsDeleted='0' group by CustID order by sum(SlsTTLGeneralAmount) desc", cnn);
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
            }
            return dt;
        }

        /// <summary>
        /// Every customer's total SlsTTLGeneralAmount within the date range, largest first. There
        /// is no TOP limit, and the Access 97 query has no SlsDeleted filter.
        /// </summary>
        public static DataTable GetC1SalesReportListMenu1(string begindate, string enddate)
        {
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                //Sql
                string btrh = ConvertSqlDateFormat(begindate);
                string etrh = ConvertSqlDateFormatSmall(enddate);
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1SalesReportListMenu1");
                cmd.Parameters.AddWithValue("@btrh", btrh);
                cmd.Parameters.AddWithValue("@etrh", etrh);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    //Access 2003
                    string btrh = ConvertSqlDateFormat(begindate);
                    // Text bounds at 00:00:00 and 23:59:59 are added @btrh first, which is the
                    // positional order the stored query must declare.
                    string etrh = ConvertSqlDateFormatSmall(enddate);
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetC1SalesReportListMenu1");
                    cmd.Parameters.AddWithValue("@btrh", btrh);
                    cmd.Parameters.AddWithValue("@etrh", etrh);
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
                else
                {
                    //Access 97
                    DateTime btrh = ParseAccessDate(begindate, 0, 0, 0);
                    DateTime etrh = ParseAccessDate(enddate, 23, 59, 59);
                    OleDbCommand cmd = new OleDbCommand("select sum(SlsTTLGeneralAmount) as ttl,CustID  from C1Sales  where SlsDate between ? and ? group by CustID order by sum(SlsTTLGeneralAmount) desc", cnn);
                    cmd.Parameters.Add("@btrh", OleDbType.Date).Value = btrh;
                    cmd.Parameters.Add("@etrh", OleDbType.Date).Value = etrh;
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
            }
            return dt;
        }

        /// <summary>
        /// Like GetC1SalesReportListMenu1, but ranks customers by number of sales. COUNT over
        /// SlsTTLGeneralAmount counts the rows whose amount is not NULL, so a customer with three
        /// sales in the range gets a ttl of 3.
        /// </summary>
        public static DataTable GetC1SalesReportListMenu1ByCount(string begindate, string enddate)
        {
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                //Sql
                string btrh = ConvertSqlDateFormat(begindate);
                string etrh = ConvertSqlDateFormatSmall(enddate);
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1SalesReportListMenu1ByCount");
                cmd.Parameters.AddWithValue("@btrh", btrh);
                cmd.Parameters.AddWithValue("@etrh", etrh);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    //Access 2003
                    string btrh = ConvertSqlDateFormat(begindate);
                    string etrh = ConvertSqlDateFormatSmall(enddate);
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetC1SalesReportListMenu1ByCount");
                    cmd.Parameters.AddWithValue("@btrh", btrh);
                    cmd.Parameters.AddWithValue("@etrh", etrh);
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
                else
                {
                    //Access 97
                    DateTime btrh = ParseAccessDate(begindate, 0, 0, 0);
                    DateTime etrh = ParseAccessDate(enddate, 23, 59, 59);
                    OleDbCommand cmd = new OleDbCommand("select count(SlsTTLGeneralAmount) as ttl,CustID  from C1Sales  where SlsDate between ? and ? group by CustID order by count(SlsTTLGeneralAmount) desc", cnn);
                    cmd.Parameters.Add("@btrh", OleDbType.Date).Value = btrh;
                    cmd.Parameters.Add("@etrh", OleDbType.Date).Value = etrh;
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
            }
            return dt;
        }

        /// <summary>
        /// Returns, as entities, the sales of one customer whose SlsDate lies in the given day
        /// range. No match yields an empty list, but any error yields null after a message box, so
        /// callers must check for null before iterating. The Access 97 query does not filter on
        /// SlsDeleted.
        /// </summary>
        public static List<AccountingProject.Entity.C1Sales> GetC1SalesByCustIDandSlsDate(int recid, string begindate, string enddate)
        {
            List<AccountingProject.Entity.C1Sales> li = new List<AccountingProject.Entity.C1Sales>();
            if (Tools.CnnStrSql != "")
            {
                //Sql
                string btrh = ConvertSqlDateFormat(begindate);
                string etrh = ConvertSqlDateFormatSmall(enddate);
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1SalesByCustIDandSlsDate");
                cmd.Parameters.AddWithValue("@btrh", btrh);
                cmd.Parameters.AddWithValue("@etrh", etrh);
                // Named binding makes the order irrelevant here. The Access 2003 branch adds them
                // in the same order, which its stored query must follow.
                cmd.Parameters.AddWithValue("@custid", recid);
                SqlDataReader dr = null;
                AccountingProject.Entity.C1Sales sls = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    dr = cmd.ExecuteReader();
                    // Each row becomes a new entity, appended in the order the reader returns
                    // rows.
                    while (dr.Read())
                    {
                        sls = new AccountingProject.Entity.C1Sales();
                        C1SalesDetailsSql(sls, dr);
                        li.Add(sls);
                    }
                }
                catch (Exception err)
                {
                    // Discards any entities already added, so a partial list is never returned.
                    li = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Sales_Provider - GetC1SalesByCustIDandSlsDate Error:\n" + err.Message);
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
                    //Access 2003
                    string btrh = ConvertSqlDateFormat(begindate);
                    string etrh = ConvertSqlDateFormatSmall(enddate);
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetC1SalesByCustIDandSlsDate");
                    cmd.Parameters.AddWithValue("@btrh", btrh);
                    cmd.Parameters.AddWithValue("@etrh", etrh);
                    cmd.Parameters.AddWithValue("@custid", recid);
                    OleDbDataReader dr = null;
                    AccountingProject.Entity.C1Sales sls = null;
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        dr = cmd.ExecuteReader();
                        while (dr.Read())
                        {
                            sls = new AccountingProject.Entity.C1Sales();
                            C1SalesDetails(sls, dr);
                            li.Add(sls);
                        }
                    }
                    catch (Exception err)
                    {
                        li = null;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Sales_Provider - GetC1SalesByCustIDandSlsDate Error:\n" + err.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    //Access 97
                    DateTime btrh = ParseAccessDate(begindate, 0, 0, 0);
                    DateTime etrh = ParseAccessDate(enddate, 23, 59, 59);
                    // The customer ID is concatenated as an integer, and the two ? placeholders
                    // are the range bounds, bound by position.
                    OleDbCommand cmd = new OleDbCommand("Select * from C1Sales where CustID=" + recid + " and (SlsDate between ? and ?)", cnn);
                    cmd.Parameters.Add("@btrh", OleDbType.Date).Value = btrh;
                    cmd.Parameters.Add("@etrh", OleDbType.Date).Value = etrh;
                    OleDbDataReader dr = null;
                    AccountingProject.Entity.C1Sales sls = null;
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        dr = cmd.ExecuteReader();
                        while (dr.Read())
                        {
                            sls = new AccountingProject.Entity.C1Sales();
                            C1SalesDetails(sls, dr);
                            li.Add(sls);
                        }
                    }
                    catch (Exception err)
                    {
                        li = null;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Sales_Provider - GetC1SalesByCustIDandSlsDate Error:\n" + err.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
            }
            return li;
        }

        /// <summary>
        /// Returns true when at least one C1Sales row references the customer, including
        /// deleted-flagged rows, since no SlsDeleted filter is applied. All three branches run the
        /// same inline SELECT, the SQL Server one included. None of them catches exceptions, so a
        /// query failure throws to the caller. Fill loads every matching row only to test whether
        /// the count is above zero.
        /// </summary>
        public static bool ControlCustIDC1Sales(int custid)
        {
            bool blnOprRslt = false;
            DataTable dt=null;
            if (Tools.CnnStrSql != "")
            {
                //Sql
                dt = new DataTable();
                SqlCommand cmd = new SqlCommand("Select * from C1Sales  where CustID=" + custid, cnnSql);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    //Access 2003
                    dt = new DataTable();
                    OleDbCommand cmd = new OleDbCommand("Select * from C1Sales  where CustID=" + custid, cnn);
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
                else
                {
                    //Access 97
                    dt = new DataTable();
                    OleDbCommand cmd = new OleDbCommand("Select * from C1Sales  where CustID=" + custid, cnn);
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
            }
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    blnOprRslt = true;
                }
            }
            return blnOprRslt;
        }
        #endregion


        /// <summary>
        /// Quantity sold per product within the date range, summing SlsPrdctPCount from
        /// C1SalesProductsRelation. The join to the owning sale supplies SlsDate. The SQL Server
        /// and Access 2003 branches call a query whose name ends in Date, distinct from the one
        /// used by the undated GetC1SalesReportChartMenu2.
        /// </summary>
        public static DataTable GetC1SalesReportChartMenu2(string begindate, string enddate)
        {
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                //Sql
                string btrh = ConvertSqlDateFormat(begindate);
                string etrh = ConvertSqlDateFormatSmall(enddate);
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1SalesReportChartMenu2Date");
                cmd.Parameters.AddWithValue("@btrh", btrh);
                cmd.Parameters.AddWithValue("@etrh", etrh);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    //Access 2003
                    string btrh = ConvertSqlDateFormat(begindate);
                    string etrh = ConvertSqlDateFormatSmall(enddate);
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetC1SalesReportChartMenu2Date");
                    cmd.Parameters.AddWithValue("@btrh", btrh);
                    cmd.Parameters.AddWithValue("@etrh", etrh);
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
                else
                {
                    //Access 97
                    DateTime btrh = ParseAccessDate(begindate, 0, 0, 0);
                    DateTime etrh = ParseAccessDate(enddate, 23, 59, 59);
                    // Sums every relation row whose sale falls in the range and groups by product
                    // ID, so the result has one pcnt per product.
                    OleDbCommand cmd = new OleDbCommand("select sum(SlsPrdctPCount) as pcnt,SlsPrdctPID from C1SalesProductsRelation spr inner join C1Sales sls on spr.SlsPrdctSID=sls.ID where (SlsDate between ? and ?) group by SlsPrdctPID ", cnn);
                    cmd.Parameters.Add("@btrh", OleDbType.Date).Value = btrh;
                    cmd.Parameters.Add("@etrh", OleDbType.Date).Value = etrh;
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
            }
            return dt;
        }

        /// <summary>
        /// All-time quantity per product. The Access 97 query reads C1SalesProductsRelation alone,
        /// so it counts the lines of every sale regardless of the sale's date or SlsDeleted value.
        /// </summary>
        public static DataTable GetC1SalesReportChartMenu2()
        {
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                //Sql
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1SalesReportChartMenu2");
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    //Access 2003
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetC1SalesReportChartMenu2");
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
                else
                {
                    //Access 97
                    OleDbCommand cmd = new OleDbCommand("select sum(SlsPrdctPCount) as pcnt,SlsPrdctPID from C1SalesProductsRelation group by SlsPrdctPID", cnn);
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
            }
            return dt;
        }

        /// <summary>
        /// For one product, the quantity bought per customer within the range. The Access 97 query
        /// concatenates the product ID as an integer and binds the two range bounds by position.
        /// </summary>
        public static DataTable GetC1SalesReportChartMenu2Detail(string begindate, string enddate, int pid)
        {
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                //Sql
                string btrh = ConvertSqlDateFormat(begindate);
                string etrh = ConvertSqlDateFormatSmall(enddate);
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1SalesReportChartMenu2Detail");
                cmd.Parameters.AddWithValue("@btrh", btrh);
                cmd.Parameters.AddWithValue("@etrh", etrh);
                // The product ID is named @slspid; the Access 2003 branch adds it third, after the
                // two bounds, and its stored query must declare that order.
                cmd.Parameters.AddWithValue("@slspid", pid);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    //Access 2003
                    string btrh = ConvertSqlDateFormat(begindate);
                    string etrh = ConvertSqlDateFormatSmall(enddate);
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetC1SalesReportChartMenu2Detail");
                    cmd.Parameters.AddWithValue("@btrh", btrh);
                    cmd.Parameters.AddWithValue("@etrh", etrh);
                    cmd.Parameters.AddWithValue("@slspid", pid);
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
                else
                {
                    //Access 97
                    DateTime btrh = ParseAccessDate(begindate, 0, 0, 0);
                    DateTime etrh = ParseAccessDate(enddate, 23, 59, 59);
                    OleDbCommand cmd = new OleDbCommand("select sum(SlsPrdctPCount) as pcnt,sls.CustID from C1SalesProductsRelation spr inner join C1Sales sls on spr.SlsPrdctSID=sls.ID where (SlsDate between ? and ?)  and SlsPrdctPID=" + pid + " group by sls.CustID ", cnn);
                    cmd.Parameters.Add("@btrh", OleDbType.Date).Value = btrh;
                    cmd.Parameters.Add("@etrh", OleDbType.Date).Value = etrh;
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
            }
            return dt;
        }

        /// <summary>
        /// ID and CustID pairs for the sales in the range, excluding deleted-flagged rows in the
        /// Access 97 branch. The result is a bare two-column table with no computed columns.
        /// </summary>
        public static DataTable GetC1SalesIDandCustIDBySlsDate(string begindate, string enddate)
        {
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                //Sql
                string btrh = ConvertSqlDateFormat(begindate);
                string etrh = ConvertSqlDateFormatSmall(enddate);
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1SalesIDandCustIDBySlsDate");
                cmd.Parameters.AddWithValue("@btrh", btrh);
                cmd.Parameters.AddWithValue("@etrh", etrh);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    //Access 2003
                    string btrh = ConvertSqlDateFormat(begindate);
                    string etrh = ConvertSqlDateFormatSmall(enddate);
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetC1SalesIDandCustIDBySlsDate");
                    cmd.Parameters.AddWithValue("@btrh", btrh);
                    cmd.Parameters.AddWithValue("@etrh", etrh);
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
                else
                {
                    //Access 97
                    DateTime btrh = ParseAccessDate(begindate, 0, 0, 0);
                    DateTime etrh = ParseAccessDate(enddate, 23, 59, 59);
                    // The two ? placeholders take the start and end bounds in that order, and
                    // BETWEEN includes both.
                    OleDbCommand cmd = new OleDbCommand("Select ID,CustID from C1Sales where SlsDeleted='0' and SlsDate between ? and ?", cnn);
                    cmd.Parameters.Add("@btrh", OleDbType.Date).Value = btrh;
                    cmd.Parameters.Add("@etrh", OleDbType.Date).Value = etrh;
                    OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                    adp.Fill(dt);
                }
            }
            return dt;
        }
    }
}
