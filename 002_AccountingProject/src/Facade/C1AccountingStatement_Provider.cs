/*
 * Reads and writes rows of the C1AccountingStatement table, which holds each customer's account
 * entries with dates, amounts, a running balance and note fields. On every call each method picks
 * one of three paths. When Tools.CnnStrSql is non-empty it calls SQL Server stored procedures over
 * cnnSql. Otherwise it uses OLE DB over cnn. There it calls procedures of the same names, unless
 * the OLE DB connection string contains Data.mdb, in which case it sends inline SQL text.
 * Reader-based getters pass each record to one of two mapping helpers that fill a
 * C1AccountingStatement entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AccountingProject.Entity;
using System.Data.OleDb;
using System.Data;
using System.Windows;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.XtraEditors;
using System.Data.SqlClient;

namespace AccountingProject.Facade
{
    /// <summary>
    /// Every public method except the two that return a DataTable catches its own exceptions. It
    /// shows them in an XtraMessageBox and returns a neutral value (false, null, 0 or the list
    /// built so far), so callers learn of failure only through that value. The two DataTable
    /// getters have no catch, so their errors reach the caller.
    /// </summary>
    public class C1AccountingStatement_Provider
    {
        /// <summary>
        /// Built once from Tools.CnnStr when the class is first used, and shared by every OLE DB
        /// branch. Methods that run commands themselves open it only when its state is Closed and
        /// close it in their finally block, so it does not stay open between calls.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        /// <summary>
        /// The SQL Server counterpart of cnn, built once from Tools.CnnStrSql and used only when
        /// that string is non-empty at the time of the call.
        /// </summary>
        public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);

        #region Details

        /// <summary>
        /// Copies one OLE DB row into accstt by column name, so the query must return all ten
        /// columns read here. Text columns go through ToString, which turns a NULL into an empty
        /// string. A NULL in the ID, customer, date or amount columns makes Convert throw, and the
        /// calling method's catch reports it.
        /// </summary>
        private static void C1AccountingStatementDetails(C1AccountingStatement accstt, OleDbDataReader dr)
        {
            accstt.ID = System.Convert.ToInt32(dr["ID"]);
            accstt.AccCustID = System.Convert.ToInt32(dr["AccCustID"]);
            accstt.AccRecDate = System.Convert.ToDateTime(dr["AccRecDate"]);
            accstt.AccPaymentPeriod = dr["AccPaymentPeriod"].ToString();
            accstt.AccPaymentDate = System.Convert.ToDateTime(dr["AccPaymentDate"]);
            accstt.AccAmount = System.Convert.ToDecimal(dr["AccAmount"]);
            accstt.AccBalanceAmount = System.Convert.ToDecimal(dr["AccBalanceAmount"]);
            accstt.AccPaymentNote = dr["AccPaymentNote"].ToString();
            accstt.AccCashPaymentInstallment = dr["AccCashPaymentInstallment"].ToString();
            accstt.AccSttExIncType = dr["AccSttExIncType"].ToString();
        }

        /// <summary>
        /// The same mapping as the OLE DB helper, but for a SqlDataReader. A change to the column
        /// set must be made in both helpers so that both backends produce identical entities.
        /// </summary>
        private static void C1AccountingStatementDetailsSql(C1AccountingStatement accstt, SqlDataReader dr)
        {
            accstt.ID = System.Convert.ToInt32(dr["ID"]);
            accstt.AccCustID = System.Convert.ToInt32(dr["AccCustID"]);
            accstt.AccRecDate = System.Convert.ToDateTime(dr["AccRecDate"]);
            accstt.AccPaymentPeriod = dr["AccPaymentPeriod"].ToString();
            accstt.AccPaymentDate = System.Convert.ToDateTime(dr["AccPaymentDate"]);
            accstt.AccAmount = System.Convert.ToDecimal(dr["AccAmount"]);
            accstt.AccBalanceAmount = System.Convert.ToDecimal(dr["AccBalanceAmount"]);
            accstt.AccPaymentNote = dr["AccPaymentNote"].ToString();
            accstt.AccCashPaymentInstallment = dr["AccCashPaymentInstallment"].ToString();
            accstt.AccSttExIncType = dr["AccSttExIncType"].ToString();
        }

        #endregion Details

        #region C1AccountingStatement SQL Operations

        /// <summary>
        /// Adds one row built from accstt. No branch sends ID, and whatever ID the table produces
        /// is not read back into accstt. Returns true only when the command ran without an
        /// exception.
        /// </summary>
        public static bool InsertC1AccountingStatement(C1AccountingStatement accstt)
        {
            bool result = false;

            // An empty Tools.CnnStrSql selects the OLE DB path; any other value selects SQL
            // Server.
            if (Tools.CnnStrSql != "")//Sql
            {
                SqlCommand com;
                string amntstr = "";
                // Amounts are sent as text with a comma changed to a dot. On a culture where
                // ToString gives 1250,75, the procedure receives 1250.75; where it already gives
                // 1250.75, nothing changes.
                amntstr = accstt.AccAmount.ToString();
                amntstr = amntstr.Replace(",", ".");

                string blncamntstr = "";
                blncamntstr = accstt.AccBalanceAmount.ToString();
                blncamntstr = blncamntstr.Replace(",", ".");

                // SqlClient matches these parameters by name, so the order of the AddWithValue
                // calls below does not tie values to procedure arguments.
                com = Tools.GiveCommandSql(cnnSql, "sp_InsertC1AccountingStatement");
                // Null text fields are replaced by empty strings, so each of the four text
                // parameters always carries a value.
                com.Parameters.AddWithValue("@accpayper", accstt.AccPaymentPeriod ?? "");
                com.Parameters.AddWithValue("@accpaynote", accstt.AccPaymentNote ?? "");
                com.Parameters.AddWithValue("@acccshpayins", accstt.AccCashPaymentInstallment ?? "");
                com.Parameters.AddWithValue("@accsttexinc", accstt.AccSttExIncType ?? "");
                com.Parameters.AddWithValue("@acccustid", accstt.AccCustID);
                com.Parameters.AddWithValue("@accrecdate", accstt.AccRecDate);
                com.Parameters.AddWithValue("@accpaydate", accstt.AccPaymentDate);
                com.Parameters.AddWithValue("@accamount", amntstr);
                com.Parameters.AddWithValue("@accblncamnt", blncamntstr);

                try
                {
                    // Opening only when Closed lets the method reuse the shared connection if
                    // another call already opened it.
                    if (cnnSql.State == System.Data.ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    com.ExecuteNonQuery();


                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    // The error is shown to the user and then swallowed; the caller sees only the
                    // false result.
                    XtraMessageBox.Show("C1AccountingStatement_Provider - InsertC1AccountingStatement Error:\n" + ex.Message);
                }

                finally
                {
                    // Closing in finally puts the shared connection back to Closed even after a
                    // failure, so the next call's state check opens it again.
                    cnnSql.Close();
                }
            }

            else
            {
                OleDbCommand com;

                // Inside the OLE DB path, a connection string without Data.mdb calls the stored
                // procedure with the same parameters and the same amount conversion as the SQL
                // Server branch.
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    string amntstr = "";
                    amntstr = accstt.AccAmount.ToString();
                    amntstr = amntstr.Replace(",", ".");

                    string blncamntstr = "";
                    blncamntstr = accstt.AccBalanceAmount.ToString();
                    blncamntstr = blncamntstr.Replace(",", ".");

                    com = Tools.GiveCommand(cnn, "sp_InsertC1AccountingStatement");
                    com.Parameters.AddWithValue("@accpayper", accstt.AccPaymentPeriod ?? "");
                    com.Parameters.AddWithValue("@accpaynote", accstt.AccPaymentNote ?? "");
                    com.Parameters.AddWithValue("@acccshpayins", accstt.AccCashPaymentInstallment ?? "");
                    com.Parameters.AddWithValue("@accsttexinc", accstt.AccSttExIncType ?? "");
                    com.Parameters.AddWithValue("@acccustid", accstt.AccCustID);
                    com.Parameters.AddWithValue("@accrecdate", accstt.AccRecDate);
                    com.Parameters.AddWithValue("@accpaydate", accstt.AccPaymentDate);
                    com.Parameters.AddWithValue("@accamount", amntstr);
                    com.Parameters.AddWithValue("@accblncamnt", blncamntstr);
                }
                else
                {
                    // In the Data.mdb branch the amounts keep whatever decimal separator the
                    // current culture's ToString produces; no comma-to-dot replacement is made
                    // here.
                    string amntstr = "";
                    amntstr = accstt.AccAmount.ToString();

                    string blncamntstr = "";
                    blncamntstr = accstt.AccBalanceAmount.ToString();

                    // Customer ID, both dates and both amounts are written straight into the SQL
                    // text, with dates and amounts inside quotes in their current-culture ToString
                    // form. The four text fields go through ? placeholders.
                    com = new OleDbCommand("insert into C1AccountingStatement(AccCustID,AccRecDate,AccPaymentPeriod,AccPaymentDate,AccAmount,AccBalanceAmount,AccPaymentNote,AccCashPaymentInstallment,AccSttExIncType) values(" +
                           accstt.AccCustID + ",'" +
                           accstt.AccRecDate + "',?,'" +
                           accstt.AccPaymentDate + "','" +
                           amntstr + "','" +
                           blncamntstr + "',?,?,?)", cnn);
                    // OLE DB binds ? placeholders by position, not by name. These four calls must
                    // therefore stay in the order of the ?s in the text: period, note,
                    // installment, type.
                    com.Parameters.AddWithValue("@accpayper", accstt.AccPaymentPeriod ?? "");
                    com.Parameters.AddWithValue("@accpaynote", accstt.AccPaymentNote ?? "");
                    com.Parameters.AddWithValue("@acccshpayins", accstt.AccCashPaymentInstallment ?? "");
                    com.Parameters.AddWithValue("@accsttexinc", accstt.AccSttExIncType ?? "");
                }

                try
                {
                    if (cnn.State == System.Data.ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    com.ExecuteNonQuery();


                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    XtraMessageBox.Show("C1AccountingStatement_Provider - InsertC1AccountingStatement Error:\n" + ex.Message);
                }

                finally
                {
                    cnn.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Overwrites the row whose ID is accstt.ID. No branch passes AccRecDate or
        /// AccCashPaymentInstallment. Returns true whenever the command ran without an exception,
        /// also when no row has that ID, because the affected-row count is not read.
        /// </summary>
        public static bool UpdateC1AccountingStatement(C1AccountingStatement accstt)
        {
            bool result = false;

            if (Tools.CnnStrSql != "")//Sql
            {
                // Uses the same comma-to-dot conversion as the insert, so 99,5 reaches the
                // procedure as 99.5.
                string amntstr = "";
                amntstr = accstt.AccAmount.ToString();
                amntstr = amntstr.Replace(",", ".");

                string blncamntstr = "";
                blncamntstr = accstt.AccBalanceAmount.ToString();
                blncamntstr = blncamntstr.Replace(",", ".");

                SqlCommand com;

                com = Tools.GiveCommandSql(cnnSql, "sp_UpdateC1AccountingStatement");
                com.Parameters.AddWithValue("@accpayper", accstt.AccPaymentPeriod ?? "");
                com.Parameters.AddWithValue("@accpaynote", accstt.AccPaymentNote ?? "");
                com.Parameters.AddWithValue("@accsttexinc", accstt.AccSttExIncType ?? "");
                com.Parameters.AddWithValue("@acccustid", accstt.AccCustID);
                com.Parameters.AddWithValue("@accpaydate", accstt.AccPaymentDate);
                com.Parameters.AddWithValue("@accamount", amntstr);
                com.Parameters.AddWithValue("@accblncamnt", blncamntstr);

                // @id picks the row to change; every other parameter is a new column value.
                com.Parameters.AddWithValue("@id", accstt.ID);

                try
                {
                    if (cnnSql.State == System.Data.ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    com.ExecuteNonQuery();

                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    XtraMessageBox.Show("C1AccountingStatement_Provider - UpdateC1AccountingStatement Error:\n" + ex.Message);
                }

                finally
                {
                    cnnSql.Close();
                }
            }

            else
            {
                OleDbCommand com;

                // The non-Data.mdb OLE DB branch mirrors the SQL Server branch parameter for
                // parameter.
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    string amntstr = "";
                    amntstr = accstt.AccAmount.ToString();
                    amntstr = amntstr.Replace(",", ".");

                    string blncamntstr = "";
                    blncamntstr = accstt.AccBalanceAmount.ToString();
                    blncamntstr = blncamntstr.Replace(",", ".");

                    com = Tools.GiveCommand(cnn, "sp_UpdateC1AccountingStatement");
                    com.Parameters.AddWithValue("@accpayper", accstt.AccPaymentPeriod ?? "");
                    com.Parameters.AddWithValue("@accpaynote", accstt.AccPaymentNote ?? "");
                    com.Parameters.AddWithValue("@accsttexinc", accstt.AccSttExIncType ?? "");
                    com.Parameters.AddWithValue("@acccustid", accstt.AccCustID);
                    com.Parameters.AddWithValue("@accpaydate", accstt.AccPaymentDate);
                    com.Parameters.AddWithValue("@accamount", amntstr);
                    com.Parameters.AddWithValue("@accblncamnt", blncamntstr);

                    com.Parameters.AddWithValue("@id", accstt.ID);
                }
                else
                {
                    string amntstr = "";
                    amntstr = accstt.AccAmount.ToString();

                    string blncamntstr = "";
                    blncamntstr = accstt.AccBalanceAmount.ToString();

                    // Unlike the insert, the ? order here is period, then type, then note. The
                    // three parameters added below follow that order, not the column order of the
                    // table.
                    com = new OleDbCommand("update C1AccountingStatement " +
                        "set AccCustID=" + accstt.AccCustID +
                        ",AccPaymentPeriod=?" +
                        ",AccPaymentDate='" + accstt.AccPaymentDate +
                        "',AccAmount='" + amntstr +
                        "',AccBalanceAmount='" + blncamntstr +
                        "',AccSttExIncType=?" +
                        ",AccPaymentNote=?" +
                        " where ID=" + accstt.ID, cnn);
                    // Positional binding ignores these names. Swapping two of these lines would
                    // silently write the type into the period or note column.
                    com.Parameters.AddWithValue("@accpayper", accstt.AccPaymentPeriod ?? "");
                    com.Parameters.AddWithValue("@accsttexinc", accstt.AccSttExIncType ?? "");
                    com.Parameters.AddWithValue("@accpaynote", accstt.AccPaymentNote ?? "");
                }

                try
                {
                    if (cnn.State == System.Data.ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    com.ExecuteNonQuery();

                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    XtraMessageBox.Show("C1AccountingStatement_Provider - UpdateC1AccountingStatement Error:\n" + ex.Message);
                }

                finally
                {
                    cnn.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Changes only AccPaymentNote of the row with the given id and leaves every other column
        /// as it is.
        /// </summary>
        public static bool UpdateC1AccountingStatementAccPaymentNote(int id, string note)
        {
            bool result = false;

            if (Tools.CnnStrSql != "")//Sql
            {
                SqlCommand com;

                com = Tools.GiveCommandSql(cnnSql, "sp_UpdateC1AccountingStatementAccPaymentNote");
                // The note goes to the procedures unchanged, including null. Only the Data.mdb
                // branch below replaces null with an empty string.
                com.Parameters.AddWithValue("@accpaynote", note);
                com.Parameters.AddWithValue("@id", id);

                try
                {
                    if (cnnSql.State == System.Data.ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    com.ExecuteNonQuery();

                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    XtraMessageBox.Show("C1AccountingStatement_Provider - UpdateC1AccountingStatementAccPaymentNote Error:\n" + ex.Message);
                }

                finally
                {
                    cnnSql.Close();
                }
            }

            else
            {
                OleDbCommand com;

                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    com = Tools.GiveCommand(cnn, "sp_UpdateC1AccountingStatementAccPaymentNote");
                    com.Parameters.AddWithValue("@accpaynote", note);
                    com.Parameters.AddWithValue("@id", id);
                }
                else
                {
                    // The id is written into the SQL text, and the note is the single ? parameter.
                    com = new OleDbCommand("update C1AccountingStatement " +
                        "set AccPaymentNote=?" +
                        " where ID=" + id, cnn);
                    com.Parameters.AddWithValue("@accpaynote", note ?? "");
                }
                try
                {
                    if (cnn.State == System.Data.ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    com.ExecuteNonQuery();

                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    XtraMessageBox.Show("C1AccountingStatement_Provider - UpdateC1AccountingStatementAccPaymentNote Error:\n" + ex.Message);
                }

                finally
                {
                    cnn.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Sets only AccBalanceAmount of the row with the given id to amnt and returns whether the
        /// command ran without an exception.
        /// </summary>
        public static bool UpdateC1AccountingStatementAccBalanceAmount(int id,decimal amnt)
        {
            bool result = false;

            if (Tools.CnnStrSql != "")//Sql
            {
                string amntstr = "";
                amntstr = amnt.ToString();
                amntstr = amntstr.Replace(",", ".");

                SqlCommand com;

                com = Tools.GiveCommandSql(cnnSql, "sp_UpdateC1AccountingStatementAccBalanceAmount");
                // The procedure receives amnt as a decimal parameter, not as text, so no separator
                // handling applies to the value sent.
                com.Parameters.AddWithValue("@accblncamnt", amnt);
                com.Parameters.AddWithValue("@id", id);

                try
                {
                    if (cnnSql.State == System.Data.ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    com.ExecuteNonQuery();

                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    XtraMessageBox.Show("C1AccountingStatement_Provider - UpdateC1AccountingStatementAccBalanceAmount Error:\n" + ex.Message);
                }

                finally
                {
                    cnnSql.Close();
                }
            }

            else
            {
                OleDbCommand com;

                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    string amntstr = "";
                    amntstr = amnt.ToString();
                    amntstr = amntstr.Replace(",", ".");

                    com = Tools.GiveCommand(cnn, "sp_UpdateC1AccountingStatementAccBalanceAmount");
                    // This OLE DB procedure call also receives amnt as a decimal.
                    com.Parameters.AddWithValue("@accblncamnt", amnt);
                    com.Parameters.AddWithValue("@id", id);
                }
                else
                {
                    string amntstr = "";
                    amntstr = amnt.ToString();

                    // The Data.mdb branch writes the amount into the SQL text inside quotes,
                    // formatted by the current culture, for example '1250,75' on a comma culture.
                    com = new OleDbCommand("update C1AccountingStatement " +
                        "set AccBalanceAmount='" + amntstr +
                        "' where ID=" + id, cnn);
                }
                try
                {
                    if (cnn.State == System.Data.ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    com.ExecuteNonQuery();

                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    XtraMessageBox.Show("C1AccountingStatement_Provider - UpdateC1AccountingStatementAccBalanceAmount Error:\n" + ex.Message);
                }

                finally
                {
                    cnn.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Removes the row with the given ID. True means only that the command ran without error; a
        /// missing ID still returns true.
        /// </summary>
        public static bool DeleteC1AccountingStatement(int id)
        {
            bool result = false;

            if (Tools.CnnStrSql != "")//Sql
            {
                SqlCommand com;

                com = Tools.GiveCommandSql(cnnSql, "sp_DeleteC1AccountingStatement");
                com.Parameters.AddWithValue("@id", id);
                try
                {
                    if (cnnSql.State == System.Data.ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    com.ExecuteNonQuery();

                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    XtraMessageBox.Show("C1AccountingStatement_Provider - DeleteC1AccountingStatement Error:\n" + ex.Message);
                }

                finally
                {
                    cnnSql.Close();
                }
            }

            else
            {
                OleDbCommand com;

                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    com = Tools.GiveCommand(cnn, "sp_DeleteC1AccountingStatement");
                    com.Parameters.AddWithValue("@id", id);
                }
                else
                {
                    com = new OleDbCommand("delete from C1AccountingStatement " +
                        " where ID=" + id, cnn);
                }
                try
                {
                    if (cnn.State == System.Data.ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    com.ExecuteNonQuery();

                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    XtraMessageBox.Show("C1AccountingStatement_Provider - DeleteC1AccountingStatement Error:\n" + ex.Message);
                }

                finally
                {
                    cnn.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Removes rows by their AccCashPaymentInstallment value. In the Data.mdb branch every row
        /// with an equal value is deleted, so entries that share one value go in a single call.
        /// </summary>
        public static bool DeleteC1AccountingStatementByAccCashPaymentInstallment(string cshpayins)
        {
            bool result = false;

            if (Tools.CnnStrSql != "")//Sql
            {
                SqlCommand com;

                com = Tools.GiveCommandSql(cnnSql, "sp_DeleteC1AccountingStatementByAccCashPaymentInstallment");
                // cshpayins is passed to the procedure unchanged, including null.
                com.Parameters.AddWithValue("@acccshpayins", cshpayins);
                try
                {
                    if (cnnSql.State == System.Data.ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    com.ExecuteNonQuery();

                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    XtraMessageBox.Show("C1AccountingStatement_Provider - DeleteC1AccountingStatementByAccCashPaymentInstallment Error:\n" + ex.Message);
                }

                finally
                {
                    cnnSql.Close();
                }
            }

            else
            {
                OleDbCommand com;

                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    com = Tools.GiveCommand(cnn, "sp_DeleteC1AccountingStatementByAccCashPaymentInstallment");
                    com.Parameters.AddWithValue("@acccshpayins", cshpayins);
                }
                else
                {
                    com = new OleDbCommand("delete from C1AccountingStatement " +
                       "where AccCashPaymentInstallment=?", cnn);
                    // Here a null argument is matched as an empty string.
                    com.Parameters.AddWithValue("@acccshpayins", cshpayins ?? "");
                }
                try
                {
                    if (cnn.State == System.Data.ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    com.ExecuteNonQuery();

                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    XtraMessageBox.Show("C1AccountingStatement_Provider - DeleteC1AccountingStatementByAccCashPaymentInstallment Error:\n" + ex.Message);
                }

                finally
                {
                    cnn.Close();
                }
            }

            return result;
        }


        /// <summary>
        /// Returns the customer's rows as a DataTable, or an empty table when none match. Only the
        /// Data.mdb query sets the order, ascending by ID; the other branches leave the order to
        /// their procedure. Nothing is caught, so database errors propagate to the caller.
        /// </summary>
        public static DataTable GetC1AccountingStatementByAccCustID(int custid)
        {
            DataTable dt = new DataTable();

            if (Tools.CnnStrSql != "")//Sql
            {
                SqlCommand com;

                com = Tools.GiveCommandSql(cnnSql, "sp_GetC1AccountingStatementByAccCustID");
                com.Parameters.AddWithValue("@acccustid", custid);
                SqlDataAdapter sda = new SqlDataAdapter(com);
                // DataAdapter.Fill opens a closed connection itself and closes it again
                // afterwards, which is why this method has no explicit Open or Close.
                sda.Fill(dt);
            }
            else
            {
                OleDbCommand comm;

                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    comm = Tools.GiveCommand(cnn, "sp_GetC1AccountingStatementByAccCustID");
                    comm.Parameters.AddWithValue("@acccustid", custid);
                }
                else
                {
                    // custid is an int concatenated into the text, and rows come back oldest ID
                    // first.
                    comm = new OleDbCommand("select * from C1AccountingStatement where AccCustID=" + custid + " order by ID asc", cnn);
                }

                OleDbDataAdapter oda = new OleDbDataAdapter(comm);
                oda.Fill(dt);
            }
            return dt;
        }

        /// <summary>
        /// Returns the same rows as GetC1AccountingStatementByAccCustID, but mapped into entities.
        /// No match gives an empty list, never null. After an error the message is shown, and the
        /// list still holds the rows read before the failure.
        /// </summary>
        public static List<C1AccountingStatement> GetC1AccountingStatementByAccCustIDList(int custid)
        {

            List<C1AccountingStatement> acclist = new List<C1AccountingStatement>();

            if (Tools.CnnStrSql != "")//Sql
            {
                SqlCommand com;

                com = Tools.GiveCommandSql(cnnSql, "sp_GetC1AccountingStatementByAccCustID");
                com.Parameters.AddWithValue("@acccustid", custid);

                SqlDataReader dr = null;
                C1AccountingStatement accstt = null;

                try
                {
                    if (cnnSql.State == System.Data.ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }

                    dr = com.ExecuteReader();

                    // Each row gets a fresh entity, so changing one list item never affects
                    // another.
                    while (dr.Read())
                    {
                        accstt = new C1AccountingStatement();
                        C1AccountingStatementDetailsSql(accstt, dr);

                        acclist.Add(accstt);
                    }
                }
                catch (Exception ex)
                {
                    // Only the local entity is cleared; acclist is still returned with whatever
                    // was added before the exception.
                    accstt = null;
                    XtraMessageBox.Show("C1AccountingStatement_Provider - GetC1AccountingStatementByAccCustIDList Error:\n" + ex.Message);
                }

                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand comm;

                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    comm = Tools.GiveCommand(cnn, "sp_GetC1AccountingStatementByAccCustID");
                    comm.Parameters.AddWithValue("@acccustid", custid);
                }
                else
                {
                    comm = new OleDbCommand("select * from C1AccountingStatement where AccCustID=" + custid + " order by ID asc", cnn);
                }

                OleDbDataReader dr = null;
                C1AccountingStatement accstt = null;

                try
                {
                    if (cnn.State == System.Data.ConnectionState.Closed)
                    {
                        cnn.Open();
                    }

                    dr = comm.ExecuteReader();

                    while (dr.Read())
                    {
                        accstt = new C1AccountingStatement();
                        C1AccountingStatementDetails(accstt, dr);

                        acclist.Add(accstt);
                    }
                }
                catch (Exception ex)
                {
                    accstt = null;
                    XtraMessageBox.Show("C1AccountingStatement_Provider - GetC1AccountingStatementByAccCustIDList Error:\n" + ex.Message);
                }

                finally
                {
                    cnn.Close();
                }
            }

            return acclist;
        }

        /// <summary>
        /// Returns a table with at most one row: the customer's row with the highest ID, or no rows
        /// when the customer has none. Every path uses inline SQL rather than a procedure, and
        /// errors are not caught.
        /// </summary>
        public static DataTable GetLastC1AccountingStatementByAccCustID(int custid)
        {
            DataTable dt = new DataTable();

            if (Tools.CnnStrSql != "")//Sql
            {
                SqlCommand com;

                // TOP 1 together with order by ID desc keeps just the largest ID. For rows 3, 7
                // and 12 of one customer, only row 12 is returned.
                com = new SqlCommand("select Top 1 * from C1AccountingStatement where AccCustID=" + custid + " order by ID desc", cnnSql);
                SqlDataAdapter sda = new SqlDataAdapter(com);
                sda.Fill(dt);
            }
            else
            {
                OleDbCommand comm;

                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    // Both OLE DB branches send identical text, so the Data.mdb check makes no
                    // difference in this method.
                    comm = new OleDbCommand("select Top 1 * from C1AccountingStatement where AccCustID=" + custid + " order by ID desc", cnn);
                }
                else
                {
                    comm = new OleDbCommand("select Top 1 * from C1AccountingStatement where AccCustID=" + custid + " order by ID desc", cnn);
                }

                OleDbDataAdapter oda = new OleDbDataAdapter(comm);
                oda.Fill(dt);
            }
            return dt;
        }

        /// <summary>
        /// Returns the row with the given id as an entity. It returns null when no row matches or
        /// when an error occurs, so callers must check for null.
        /// </summary>
        public static C1AccountingStatement GetC1AccountingStatementByID(int id)
        {
            C1AccountingStatement accstt = null;

            if (Tools.CnnStrSql != "")//Sql
            {
                SqlCommand com;

                com = Tools.GiveCommandSql(cnnSql, "sp_GetC1AccountingStatementByID");
                com.Parameters.AddWithValue("@id", id);

                SqlDataReader dr = null;

                try
                {
                    if (cnnSql.State == System.Data.ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }

                    dr = com.ExecuteReader();

                    // If more than one row came back, each pass replaces accstt, and the last row
                    // read is returned.
                    while (dr.Read())
                    {
                        accstt = new C1AccountingStatement();
                        C1AccountingStatementDetailsSql(accstt, dr);
                    }
                }
                catch (Exception ex)
                {
                    accstt = null;
                    XtraMessageBox.Show("C1AccountingStatement_Provider - GetC1AccountingStatementByID Error:\n" + ex.Message);
                }

                finally
                {
                    cnnSql.Close();
                }
            }

            else
            {
                OleDbCommand comm;

                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    comm = Tools.GiveCommand(cnn, "sp_GetC1AccountingStatementByID");
                    comm.Parameters.AddWithValue("@id", id);
                }
                else
                {
                    comm = new OleDbCommand("select * from C1AccountingStatement where ID=" + id, cnn);
                }

                OleDbDataReader dr = null;

                try
                {
                    if (cnn.State == System.Data.ConnectionState.Closed)
                    {
                        cnn.Open();
                    }

                    dr = comm.ExecuteReader();

                    while (dr.Read())
                    {
                        accstt = new C1AccountingStatement();
                        C1AccountingStatementDetails(accstt, dr);
                    }
                }
                catch (Exception ex)
                {
                    accstt = null;
                    XtraMessageBox.Show("C1AccountingStatement_Provider - GetC1AccountingStatementByID Error:\n" + ex.Message);
                }

                finally
                {
                    cnn.Close();
                }
            }

            return accstt;
        }

        /// <summary>
        /// The highest-ID row's balance is taken as the customer's current balance. It returns 0
        /// when the customer has no rows. On an error it shows the message and returns 0.
        /// </summary>
        public static decimal GetC1AccountingStatementLastAccBalanceAmount(int custid)
        {
            decimal result = 0;

            if (Tools.CnnStrSql != "")//Sql
            {
                SqlCommand com;

                com = Tools.GiveCommandSql(cnnSql, "sp_GetC1AccountingStatementLastAccBalanceAmount");
                com.Parameters.AddWithValue("@acccustid", custid);

                SqlDataReader dr = null;

                try
                {
                    if (cnnSql.State == System.Data.ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }

                    dr = com.ExecuteReader();

                    // With several rows the last one read wins. With none, result stays at its
                    // starting 0.
                    while (dr.Read())
                    {
                        // Convert.ToDecimal throws on a NULL balance. The catch then sets result
                        // to 0 and shows the message.
                        result = System.Convert.ToDecimal(dr["AccBalanceAmount"]);
                    }
                }
                catch (Exception ex)
                {
                    result = 0;
                    XtraMessageBox.Show("C1AccountingStatement_Provider - GetC1AccountingStatementLastAccBalanceAmount Error:\n" + ex.Message);
                }

                finally
                {
                    cnnSql.Close();
                }
            }

            else
            {
                OleDbCommand comm;

                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    comm = Tools.GiveCommand(cnn, "sp_GetC1AccountingStatementLastAccBalanceAmount");
                    comm.Parameters.AddWithValue("@acccustid", custid);
                }
                else
                {
                    // This query returns at most one row, so the loop below runs zero times or
                    // once.
                    comm = new OleDbCommand("select TOP 1 AccBalanceAmount from C1AccountingStatement where AccCustID=" + custid + " order by ID desc", cnn);
                }

                OleDbDataReader dr = null;

                try
                {
                    if (cnn.State == System.Data.ConnectionState.Closed)
                    {
                        cnn.Open();
                    }

                    dr = comm.ExecuteReader();

                    while (dr.Read())
                    {
                        result = System.Convert.ToDecimal(dr["AccBalanceAmount"]);
                    }
                }
                catch (Exception ex)
                {
                    result = 0;
                    XtraMessageBox.Show("C1AccountingStatement_Provider - GetC1AccountingStatementLastAccBalanceAmount Error:\n" + ex.Message);
                }

                finally
                {
                    cnn.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns every row whose AccCashPaymentInstallment matches cshpayins, as entities. An
        /// empty list means no match; null means an error occurred.
        /// </summary>
        public static List<C1AccountingStatement> GetC1AccountingStatementByAccCashPaymentInstallment(string cshpayins)
        {

            List<C1AccountingStatement> acclist = new List<C1AccountingStatement>();

            if (Tools.CnnStrSql != "")//Sql
            {
                SqlCommand com;

                com = Tools.GiveCommandSql(cnnSql, "sp_GetC1AccountingStatementByAccCashPaymentInstallment");
                // cshpayins reaches the procedure unchanged, null included.
                com.Parameters.AddWithValue("@acccshpayins", cshpayins);

                SqlDataReader dr = null;
                C1AccountingStatement accstt = null;

                try
                {
                    if (cnnSql.State == System.Data.ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }

                    dr = com.ExecuteReader();

                    while (dr.Read())
                    {
                        accstt = new C1AccountingStatement();
                        C1AccountingStatementDetailsSql(accstt, dr);

                        acclist.Add(accstt);
                    }
                }
                catch (Exception ex)
                {
                    // Unlike the by-customer list, this discards the rows already read and returns
                    // null, so callers must test for null as well as for an empty list.
                    acclist = null;
                    XtraMessageBox.Show("C1AccountingStatement_Provider - GetC1AccountingStatementByAccCashPaymentInstallment Error:\n" + ex.Message);
                }

                finally
                {
                    cnnSql.Close();
                }
            }

            else
            {
                OleDbCommand comm;

                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    comm = Tools.GiveCommand(cnn, "sp_GetC1AccountingStatementByAccCashPaymentInstallment");
                    comm.Parameters.AddWithValue("@acccshpayins", cshpayins);
                }
                else
                {
                    comm = new OleDbCommand("select * from C1AccountingStatement where AccCashPaymentInstallment=?", cnn);
                    // Only this branch looks up a null argument as an empty string.
                    comm.Parameters.AddWithValue("@acccshpayins", cshpayins ?? "");
                }

                OleDbDataReader dr = null;
                C1AccountingStatement accstt = null;

                try
                {
                    if (cnn.State == System.Data.ConnectionState.Closed)
                    {
                        cnn.Open();
                    }

                    dr = comm.ExecuteReader();

                    while (dr.Read())
                    {
                        accstt = new C1AccountingStatement();
                        // OLE DB rows use the OLE DB mapping helper, so the same columns are
                        // required as on the SQL Server path.
                        C1AccountingStatementDetails(accstt, dr);

                        acclist.Add(accstt);
                    }
                }
                catch (Exception ex)
                {
                    // As in the SQL Server branch, an error discards any rows already read, and
                    // the method returns null.
                    acclist = null;
                    XtraMessageBox.Show("C1AccountingStatement_Provider - GetC1AccountingStatementByAccCashPaymentInstallment Error:\n" + ex.Message);
                }

                finally
                {
                    cnn.Close();
                }
            }

            return acclist;
        }


        #endregion C1AccountingStatement SQL Operations

    }
}
