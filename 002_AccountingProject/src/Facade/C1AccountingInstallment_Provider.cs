/*
 * Reads and writes rows of the C1AccountingInstallment table, each tying a customer ID and a sales
 * ID to installment counts, amounts and a cash payment key. Each call chooses one of three
 * backends. A non-empty Tools.CnnStrSql sends the work to SQL Server stored procedures over the
 * shared SqlConnection. Otherwise, when Tools.CnnStr does not contain Data.mdb, the same procedure
 * names run over the shared OleDbConnection; when it does, inline SQL with positional ? markers
 * runs instead. Reader paths copy rows into entities through two identical mappers, one per reader
 * type, and failures become false or null after an XtraMessageBox, except in the DataTable query,
 * which lets them propagate.
 */
using System;
using System.Data.OleDb;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraEditors;
using AccountingProject.Entity;
using System.Data.SqlClient;
using System.Data;

namespace AccountingProject.Facade
{
    /// <summary>
    /// Holds no state apart from the two static connections below. Every method except the
    /// DataTable query opens the connection it needs only when it is closed, and closes it again in
    /// a finally block, so no call leaves it open for the next one.
    /// </summary>
    public class C1AccountingInstallment_Provider
    {
        /// <summary>
        /// Built once, when the class is first used, from the value Tools.CnnStr has at that
        /// moment. The branch tests in each method read Tools.CnnStr again on every call, while
        /// this connection keeps the string it was built with.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        /// <summary>
        /// The SQL Server counterpart of cnn. All SQL Server branches share it, opening it on
        /// demand and closing it at the end of each call.
        /// </summary>
        public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);

        /// <summary>
        /// Copies the current row of an OleDb reader into the entity, reading each column by name,
        /// so Read must already have returned true. A DBNull in any integer or decimal column makes
        /// Convert throw InvalidCastException, which the calling method's catch turns into a null
        /// result and a message box. A DBNull in AccInsCashPaymentInstallment becomes an empty
        /// string, because DBNull.ToString returns one.
        /// </summary>
        private static void C1AccountingInstallmentDetails(C1AccountingInstallment accins, OleDbDataReader dr)
        {
            // ID is read back here, so every entity returned carries the key that
            // UpdateC1AccountingInstallment later places in its WHERE clause.
            accins.ID = Convert.ToInt32(dr["ID"]);
            accins.AccCustID = Convert.ToInt32(dr["AccCustID"]);
            accins.AccSlsID = Convert.ToInt32(dr["AccSlsID"]);
            // The counts are read as Int32, so a stored value outside that range makes Convert
            // throw OverflowException, which the caller handles like any other failure.
            accins.AccInsCount = Convert.ToInt32(dr["AccInsCount"]);
            accins.AccInsAmount = Convert.ToDecimal(dr["AccInsAmount"]);
            accins.AccInsAmountLast = Convert.ToDecimal(dr["AccInsAmountLast"]);
            accins.AccInsNextCount = Convert.ToInt32(dr["AccInsNextCount"]);
            accins.AccInsAmountNext = Convert.ToDecimal(dr["AccInsAmountNext"]);
            accins.AccInsCashPaymentInstallment = dr["AccInsCashPaymentInstallment"].ToString();
        }

        /// <summary>
        /// Performs the same column-for-column mapping as the OleDb version, but for SqlDataReader
        /// rows. A column added to the entity has to be added to both mappers, or the backends will
        /// return differently filled objects.
        /// </summary>
        private static void C1AccountingInstallmentDetailsSql(C1AccountingInstallment accins, SqlDataReader dr)
        {
            accins.ID = Convert.ToInt32(dr["ID"]);
            accins.AccCustID = Convert.ToInt32(dr["AccCustID"]);
            accins.AccSlsID = Convert.ToInt32(dr["AccSlsID"]);
            accins.AccInsCount = Convert.ToInt32(dr["AccInsCount"]);
            accins.AccInsAmount = Convert.ToDecimal(dr["AccInsAmount"]);
            accins.AccInsAmountLast = Convert.ToDecimal(dr["AccInsAmountLast"]);
            accins.AccInsNextCount = Convert.ToInt32(dr["AccInsNextCount"]);
            accins.AccInsAmountNext = Convert.ToDecimal(dr["AccInsAmountNext"]);
            accins.AccInsCashPaymentInstallment = dr["AccInsCashPaymentInstallment"].ToString();
        }

        /// <summary>
        /// Adds one row and returns true when the command ran without an exception; the
        /// affected-row count is not checked. Both stored-procedure branches send the three amounts
        /// as dot-separated strings and bind the cash payment key first. The Access branch sends
        /// culture-formatted strings and binds the key last, to follow its column list.
        /// </summary>
        public static bool InsertC1AccountingInstallment(C1AccountingInstallment accins)
        {
            bool cevap = false;

            // Only an exactly empty Tools.CnnStrSql leads to the OleDb side. A null value is not
            // equal to the empty string, so it would take this SQL Server branch.
            if (Tools.CnnStrSql != "")
            {
                string nval = "";
                // decimal.ToString follows the current culture, so under a culture with a comma
                // decimal separator 1234.5m prints as 1234,5; the Replace turns that into 1234.5.
                // The default format adds no group separators, so no other comma can be in the
                // string.
                nval = accins.AccInsAmount.ToString();
                nval = nval.Replace(",", ".");
                string nvalb = "";
                nvalb = accins.AccInsAmountLast.ToString();
                nvalb = nvalb.Replace(",", ".");
                string nvalbb = "";
                nvalbb = accins.AccInsAmountNext.ToString();
                nvalbb = nvalbb.Replace(",", ".");

                // Tools.GiveCommandSql receives the shared connection and the procedure name.
                // SqlClient identifies parameters by name, so these names, not the order of the
                // lines, must agree with the procedure.
                SqlCommand cm = Tools.GiveCommandSql(cnnSql, "sp_InsertC1AccountingInstallment");
                cm.Parameters.AddWithValue("@acccshpayins", accins.AccInsCashPaymentInstallment);
                cm.Parameters.AddWithValue("@acccustid", accins.AccCustID);
                cm.Parameters.AddWithValue("@accslsid", accins.AccSlsID);
                cm.Parameters.AddWithValue("@accinscount", accins.AccInsCount);
                cm.Parameters.AddWithValue("@accinsamnt", nval);
                cm.Parameters.AddWithValue("@accinsamntlast", nvalb);
                cm.Parameters.AddWithValue("@accnextcount", accins.AccInsNextCount);
                cm.Parameters.AddWithValue("@accinsamntnext", nvalbb);
                // The shared connection may already be open, so it is opened only when closed. The
                // finally block closes it whether the insert succeeded or threw.
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    cm.ExecuteNonQuery();
                    cevap = true;
                }
                catch (Exception ex)
                {
                    // The exception is shown to the user and not rethrown, so the caller learns of
                    // the failure only through the false result.
                    cevap = false;
                    XtraMessageBox.Show("C1AccountingInstallment_Provider - InsertC1AccountingInstallment Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                // Contains is an ordinal, case-sensitive test, so a connection string naming
                // data.mdb in lower case would take the stored-procedure path below rather than
                // the inline SQL path.
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    string nval = "";
                    nval = accins.AccInsAmount.ToString();
                    nval = nval.Replace(",", ".");
                    string nvalb = "";
                    nvalb = accins.AccInsAmountLast.ToString();
                    nvalb = nvalb.Replace(",", ".");
                    string nvalbb = "";
                    nvalbb = accins.AccInsAmountNext.ToString();
                    nvalbb = nvalbb.Replace(",", ".");

                    // OleDb binds parameters by position and ignores their names. For this
                    // procedure, the order of the AddWithValue calls, starting with the cash
                    // payment key, has to follow the procedure's own parameter order.
                    OleDbCommand cm = Tools.GiveCommand(cnn, "sp_InsertC1AccountingInstallment");
                    cm.Parameters.AddWithValue("@acccshpayins", accins.AccInsCashPaymentInstallment);
                    cm.Parameters.AddWithValue("@acccustid", accins.AccCustID);
                    cm.Parameters.AddWithValue("@accslsid", accins.AccSlsID);
                    cm.Parameters.AddWithValue("@accinscount", accins.AccInsCount);
                    cm.Parameters.AddWithValue("@accinsamnt", nval);
                    cm.Parameters.AddWithValue("@accinsamntlast", nvalb);
                    cm.Parameters.AddWithValue("@accnextcount", accins.AccInsNextCount);
                    cm.Parameters.AddWithValue("@accinsamntnext", nvalbb);
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        cm.ExecuteNonQuery();
                        cevap = true;
                    }
                    catch (Exception ex)
                    {
                        cevap = false;
                        XtraMessageBox.Show("C1AccountingInstallment_Provider - InsertC1AccountingInstallment Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    // No comma replacement happens on this path. The amounts go in as strings in
                    // the current culture's format, unlike in the two stored-procedure branches.
                    string nval = "";
                    nval = accins.AccInsAmount.ToString();
                    string nvalb = "";
                    nvalb = accins.AccInsAmountLast.ToString();
                    string nvalbb = "";
                    nvalbb = accins.AccInsAmountNext.ToString();

                    // The eight ? markers are filled strictly in the order the parameters are
                    // added below, so that order mirrors the column list. ID is not in the list,
                    // and no value for it is supplied.
                    OleDbCommand cm = new OleDbCommand("insert into C1AccountingInstallment(AccCustID,AccSlsID,AccInsCount,AccInsAmount,AccInsAmountLast,AccInsNextCount,AccInsAmountNext,AccInsCashPaymentInstallment) values(?,?,?,?,?,?,?,?)", cnn);
                    cm.Parameters.AddWithValue("@acccustid", accins.AccCustID);
                    cm.Parameters.AddWithValue("@accslsid", accins.AccSlsID);
                    cm.Parameters.AddWithValue("@accinscount", accins.AccInsCount);
                    cm.Parameters.AddWithValue("@accinsamnt", nval);
                    cm.Parameters.AddWithValue("@accinsamntlast", nvalb);
                    cm.Parameters.AddWithValue("@accnextcount", accins.AccInsNextCount);
                    cm.Parameters.AddWithValue("@accinsamntnext", nvalbb);
                    // The cast to object lets the null-coalescing operator swap a null string for
                    // DBNull.Value. A missing key is then stored as a database null instead of
                    // leaving the parameter without a value.
                    cm.Parameters.AddWithValue("@acccshpayins", (object)accins.AccInsCashPaymentInstallment ?? DBNull.Value);
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        cm.ExecuteNonQuery();
                        cevap = true;
                    }
                    catch (Exception ex)
                    {
                        cevap = false;
                        XtraMessageBox.Show("C1AccountingInstallment_Provider - InsertC1AccountingInstallment Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
            }
            // Every branch assigns cevap before this point: true when ExecuteNonQuery returned,
            // false when anything threw.
            return cevap;
        }

        /// <summary>
        /// Rewrites the counts and amounts of the row whose ID equals accins.ID. No branch sends
        /// AccSlsID or AccInsCashPaymentInstallment, so those columns keep their stored values.
        /// True means only that the command ran, even if no row had that ID and nothing changed.
        /// </summary>
        public static bool UpdateC1AccountingInstallment(C1AccountingInstallment accins)
        {
            bool cevap = false;

            if (Tools.CnnStrSql != "")
            {
                string nval = "";
                // Same comma-to-dot conversion as in the insert; under a comma culture 99.95m
                // prints as 99,95 and is sent as 99.95.
                nval = accins.AccInsAmount.ToString();
                nval = nval.Replace(",", ".");
                string nvalb = "";
                nvalb = accins.AccInsAmountLast.ToString();
                nvalb = nvalb.Replace(",", ".");
                string nvalbb = "";
                nvalbb = accins.AccInsAmountNext.ToString();
                nvalbb = nvalbb.Replace(",", ".");

                SqlCommand cm = Tools.GiveCommandSql(cnnSql, "sp_UpdateC1AccountingInstallment");
                cm.Parameters.AddWithValue("@acccustid", accins.AccCustID);
                cm.Parameters.AddWithValue("@accinscount", accins.AccInsCount);
                cm.Parameters.AddWithValue("@accinsamnt", nval);
                cm.Parameters.AddWithValue("@accinsamntlast", nvalb);
                cm.Parameters.AddWithValue("@accnextcount", accins.AccInsNextCount);
                cm.Parameters.AddWithValue("@accinsamntnext", nvalbb);
                // The record key is added last in every branch, which matches the WHERE ID=?
                // marker that closes the inline update below.
                cm.Parameters.AddWithValue("@id", accins.ID);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    cm.ExecuteNonQuery();
                    cevap = true;
                }
                catch (Exception ex)
                {
                    cevap = false;
                    XtraMessageBox.Show("C1AccountingInstallment_Provider - UpdateC1AccountingInstallment Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    string nval = "";
                    nval = accins.AccInsAmount.ToString();
                    nval = nval.Replace(",", ".");
                    string nvalb = "";
                    nvalb = accins.AccInsAmountLast.ToString();
                    nvalb = nvalb.Replace(",", ".");
                    string nvalbb = "";
                    nvalbb = accins.AccInsAmountNext.ToString();
                    nvalbb = nvalbb.Replace(",", ".");

                    OleDbCommand cm = Tools.GiveCommand(cnn, "sp_UpdateC1AccountingInstallment");
                    cm.Parameters.AddWithValue("@acccustid", accins.AccCustID);
                    cm.Parameters.AddWithValue("@accinscount", accins.AccInsCount);
                    cm.Parameters.AddWithValue("@accinsamnt", nval);
                    cm.Parameters.AddWithValue("@accinsamntlast", nvalb);
                    cm.Parameters.AddWithValue("@accnextcount", accins.AccInsNextCount);
                    cm.Parameters.AddWithValue("@accinsamntnext", nvalbb);
                    cm.Parameters.AddWithValue("@id", accins.ID);
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        cm.ExecuteNonQuery();
                        cevap = true;
                    }
                    catch (Exception ex)
                    {
                        cevap = false;
                        XtraMessageBox.Show("C1AccountingInstallment_Provider - UpdateC1AccountingInstallment Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    // These locals hold different amounts than in the other branches: nval is the
                    // next amount, nvalb the current amount and nvalbb the last amount. The
                    // parameters below are added in SET-list order, so each amount still reaches
                    // its own column.
                    string nval = "";
                    nval = accins.AccInsAmountNext.ToString();
                    string nvalb = "";
                    nvalb = accins.AccInsAmount.ToString();
                    string nvalbb = "";
                    nvalbb = accins.AccInsAmountLast.ToString();

                    // The statement has six SET markers followed by the WHERE marker, seven ? in
                    // all. The seven parameters below fill them in the order they are added.
                    OleDbCommand cm = new OleDbCommand("update C1AccountingInstallment set AccCustID=?,AccInsCount=?,AccInsAmount=?,AccInsAmountLast=?,AccInsNextCount=?,AccInsAmountNext=? where ID=?", cnn);
                    cm.Parameters.AddWithValue("@acccustid", accins.AccCustID);
                    cm.Parameters.AddWithValue("@accinscount", accins.AccInsCount);
                    cm.Parameters.AddWithValue("@accinsamnt", nvalb);
                    cm.Parameters.AddWithValue("@accinsamntlast", nvalbb);
                    cm.Parameters.AddWithValue("@accnextcount", accins.AccInsNextCount);
                    // AccInsAmountNext is sixth in the SET list, so the next amount, held in nval,
                    // has to be bound sixth.
                    cm.Parameters.AddWithValue("@accinsamntnext", nval);
                    cm.Parameters.AddWithValue("@id", accins.ID);
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        cm.ExecuteNonQuery();
                        cevap = true;
                    }
                    catch (Exception ex)
                    {
                        cevap = false;
                        XtraMessageBox.Show("C1AccountingInstallment_Provider - UpdateC1AccountingInstallment Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
            }
            return cevap;
        }

        /// <summary>
        /// Removes every row whose AccInsCashPaymentInstallment equals the given key, so one call
        /// can delete several rows or none. The result is true in both cases as long as no
        /// exception is raised.
        /// </summary>
        public static bool DeleteC1AccountingInstallmentByAccInsCashPaymentInstallment(string cshpayins)
        {
            bool cevap = false;

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cm = Tools.GiveCommandSql(cnnSql, "sp_DeleteC1AccountingInstallmentByAccInsCashPaymentInstallment");
                cm.Parameters.AddWithValue("@acccshpayins", cshpayins);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    cm.ExecuteNonQuery();
                    cevap = true;
                }
                catch (Exception ex)
                {
                    cevap = false;
                    XtraMessageBox.Show("C1AccountingInstallment_Provider - DeleteC1AccountingInstallmentByAccInsCashPaymentInstallment Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    OleDbCommand cm = Tools.GiveCommand(cnn, "sp_DeleteC1AccountingInstallmentByAccInsCashPaymentInstallment");
                    cm.Parameters.AddWithValue("@acccshpayins", cshpayins);
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        cm.ExecuteNonQuery();
                        cevap = true;
                    }
                    catch (Exception ex)
                    {
                        cevap = false;
                        XtraMessageBox.Show("C1AccountingInstallment_Provider - DeleteC1AccountingInstallmentByAccInsCashPaymentInstallment Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    OleDbCommand cm = new OleDbCommand("delete from C1AccountingInstallment where AccInsCashPaymentInstallment=?", cnn);
                    // A null key is replaced by an empty string, so the statement deletes rows
                    // whose key is empty. Rows whose key column holds a database null are never
                    // matched by = and are kept.
                    cm.Parameters.AddWithValue("@acccshpayins", cshpayins ?? "");
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        cm.ExecuteNonQuery();
                        cevap = true;
                    }
                    catch (Exception ex)
                    {
                        cevap = false;
                        XtraMessageBox.Show("C1AccountingInstallment_Provider - DeleteC1AccountingInstallmentByAccInsCashPaymentInstallment Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
            }
            return cevap;
        }

        /// <summary>
        /// Returns the row with the given ID, or null when no row matches or when any step fails.
        /// The two null cases look the same to the caller, except that a failure also shows a
        /// message box.
        /// </summary>
        public static C1AccountingInstallment GetC1AccountingInstallmentByID(int recid)
        {
            C1AccountingInstallment accins = null;

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cm = Tools.GiveCommandSql(cnnSql, "sp_GetC1AccountingInstallmentByID");
                cm.Parameters.AddWithValue("@id", recid);
                SqlDataReader dr = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    dr = cm.ExecuteReader();
                    // The loop creates a fresh entity for each row read and keeps only the last
                    // one, so if several rows come back the final row wins. With no rows, accins
                    // stays null.
                    while (dr.Read())
                    {
                        accins = new C1AccountingInstallment();
                        C1AccountingInstallmentDetailsSql(accins, dr);
                    }
                }
                catch (Exception ex)
                {
                    // The result is reset so that an entity only partly filled before a mapping
                    // error is not returned.
                    accins = null;
                    XtraMessageBox.Show("C1AccountingInstallment_Provider - GetC1AccountingInstallmentByID Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    OleDbCommand cm = Tools.GiveCommand(cnn, "sp_GetC1AccountingInstallmentByID");
                    cm.Parameters.AddWithValue("@id", recid);
                    OleDbDataReader dr = null;
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        dr = cm.ExecuteReader();
                        while (dr.Read())
                        {
                            accins = new C1AccountingInstallment();
                            C1AccountingInstallmentDetails(accins, dr);
                        }
                    }
                    catch (Exception ex)
                    {
                        accins = null;
                        XtraMessageBox.Show("C1AccountingInstallment_Provider - GetC1AccountingInstallmentByID Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    // select * returns every column, and the mapper reads them by name, so column
                    // order in the table does not matter. Each mapped column must exist, though,
                    // or the reader throws on the lookup.
                    OleDbCommand cm = new OleDbCommand("select * from C1AccountingInstallment where ID=?", cnn);
                    cm.Parameters.AddWithValue("@id", recid);
                    OleDbDataReader dr = null;
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        dr = cm.ExecuteReader();
                        while (dr.Read())
                        {
                            accins = new C1AccountingInstallment();
                            C1AccountingInstallmentDetails(accins, dr);
                        }
                    }
                    catch (Exception ex)
                    {
                        accins = null;
                        XtraMessageBox.Show("C1AccountingInstallment_Provider - GetC1AccountingInstallmentByID Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
            }
            return accins;
        }

        /// <summary>
        /// Lists every row for one sales ID. An empty list means the query ran and found nothing,
        /// while null means it failed, so callers have to handle both.
        /// </summary>
        public static List<C1AccountingInstallment> GetC1AccountingInstallmentByAccSlsID(int slsid)
        {
            List<C1AccountingInstallment> accins = new List<C1AccountingInstallment>();

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cm = Tools.GiveCommandSql(cnnSql, "sp_GetC1AccountingInstallmentByAccSlsID");
                cm.Parameters.AddWithValue("@accslsid", slsid);
                SqlDataReader dr = null;
                C1AccountingInstallment acins = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    dr = cm.ExecuteReader();
                    while (dr.Read())
                    {
                        // A new entity is created for each row before mapping. Reusing a single
                        // instance would leave every list entry pointing at one object holding the
                        // last row.
                        acins = new C1AccountingInstallment();
                        C1AccountingInstallmentDetailsSql(acins, dr);
                        accins.Add(acins);
                    }
                }
                catch (Exception ex)
                {
                    // Drops the rows already collected before the error, so a partial list is
                    // never returned.
                    accins = null;
                    XtraMessageBox.Show("C1AccountingInstallment_Provider - GetC1AccountingInstallmentByAccSlsID Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    OleDbCommand cm = Tools.GiveCommand(cnn, "sp_GetC1AccountingInstallmentByAccSlsID");
                    cm.Parameters.AddWithValue("@accslsid", slsid);
                    OleDbDataReader dr = null;
                    C1AccountingInstallment acins = null;
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        dr = cm.ExecuteReader();
                        while (dr.Read())
                        {
                            acins = new C1AccountingInstallment();
                            C1AccountingInstallmentDetails(acins, dr);
                            accins.Add(acins);
                        }
                    }
                    catch (Exception ex)
                    {
                        accins = null;
                        XtraMessageBox.Show("C1AccountingInstallment_Provider - GetC1AccountingInstallmentByAccSlsID Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    // The statement has no ORDER BY, so rows come back in whatever order Access
                    // produces.
                    OleDbCommand cm = new OleDbCommand("select * from C1AccountingInstallment where AccSlsID=?", cnn);
                    cm.Parameters.AddWithValue("@accslsid", slsid);
                    OleDbDataReader dr = null;
                    C1AccountingInstallment acins = null;
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        dr = cm.ExecuteReader();
                        while (dr.Read())
                        {
                            acins = new C1AccountingInstallment();
                            C1AccountingInstallmentDetails(acins, dr);
                            accins.Add(acins);
                        }
                    }
                    catch (Exception ex)
                    {
                        accins = null;
                        XtraMessageBox.Show("C1AccountingInstallment_Provider - GetC1AccountingInstallmentByAccSlsID Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
            }
            return accins;
        }

        /// <summary>
        /// Follows the same pattern as the sales-ID query, filtered on customer ID instead: an
        /// empty list for no rows, null after an error shown to the user.
        /// </summary>
        public static List<C1AccountingInstallment> GetC1AccountingInstallmentByAccCustID(int custid)
        {
            List<C1AccountingInstallment> accins = new List<C1AccountingInstallment>();

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cm = Tools.GiveCommandSql(cnnSql, "sp_GetC1AccountingInstallmentByAccCustID");
                cm.Parameters.AddWithValue("@acccustid", custid);
                SqlDataReader dr = null;
                C1AccountingInstallment acins = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    dr = cm.ExecuteReader();
                    while (dr.Read())
                    {
                        acins = new C1AccountingInstallment();
                        C1AccountingInstallmentDetailsSql(acins, dr);
                        accins.Add(acins);
                    }
                }
                catch (Exception ex)
                {
                    accins = null;
                    XtraMessageBox.Show("C1AccountingInstallment_Provider - GetC1AccountingInstallmentByAccCustID Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    OleDbCommand cm = Tools.GiveCommand(cnn, "sp_GetC1AccountingInstallmentByAccCustID");
                    cm.Parameters.AddWithValue("@acccustid", custid);
                    OleDbDataReader dr = null;
                    C1AccountingInstallment acins = null;
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        dr = cm.ExecuteReader();
                        while (dr.Read())
                        {
                            acins = new C1AccountingInstallment();
                            C1AccountingInstallmentDetails(acins, dr);
                            accins.Add(acins);
                        }
                    }
                    catch (Exception ex)
                    {
                        accins = null;
                        XtraMessageBox.Show("C1AccountingInstallment_Provider - GetC1AccountingInstallmentByAccCustID Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    // As with the sales-ID filter, no ORDER BY is given, so the row order is left
                    // to Access.
                    OleDbCommand cm = new OleDbCommand("select * from C1AccountingInstallment where AccCustID=?", cnn);
                    cm.Parameters.AddWithValue("@acccustid", custid);
                    OleDbDataReader dr = null;
                    C1AccountingInstallment acins = null;
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        dr = cm.ExecuteReader();
                        while (dr.Read())
                        {
                            acins = new C1AccountingInstallment();
                            C1AccountingInstallmentDetails(acins, dr);
                            accins.Add(acins);
                        }
                    }
                    catch (Exception ex)
                    {
                        accins = null;
                        XtraMessageBox.Show("C1AccountingInstallment_Provider - GetC1AccountingInstallmentByAccCustID Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
            }
            return accins;
        }

        /// <summary>
        /// Lists the rows that match both a sales ID and a customer ID. The Access branch sorts
        /// them by ID descending, so the highest ID comes first; in the procedure branches the
        /// order is whatever the procedures return.
        /// </summary>
        public static List<C1AccountingInstallment> GetC1AccountingInstallmentByAccSlsIDandAccCustIDList(int slsid, int custid)
        {
            List<C1AccountingInstallment> accins = new List<C1AccountingInstallment>();

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cm = Tools.GiveCommandSql(cnnSql, "sp_GetC1AccountingInstallmentByAccSlsIDandAccCustIDList");
                // Customer ID is added before sales ID here and in the OleDb procedure branch. For
                // the OleDb procedure, which binds by position, that order has to match the
                // procedure's parameter order.
                cm.Parameters.AddWithValue("@acccustid", custid);
                cm.Parameters.AddWithValue("@accslsid", slsid);
                SqlDataReader dr = null;
                C1AccountingInstallment acins = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    dr = cm.ExecuteReader();
                    while (dr.Read())
                    {
                        acins = new C1AccountingInstallment();
                        C1AccountingInstallmentDetailsSql(acins, dr);
                        accins.Add(acins);
                    }
                }
                catch (Exception ex)
                {
                    accins = null;
                    XtraMessageBox.Show("C1AccountingInstallment_Provider - GetC1AccountingInstallmentByAccSlsIDandAccCustIDList Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    OleDbCommand cm = Tools.GiveCommand(cnn, "sp_GetC1AccountingInstallmentByAccSlsIDandAccCustIDList");
                    cm.Parameters.AddWithValue("@acccustid", custid);
                    cm.Parameters.AddWithValue("@accslsid", slsid);
                    OleDbDataReader dr = null;
                    C1AccountingInstallment acins = null;
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        dr = cm.ExecuteReader();
                        while (dr.Read())
                        {
                            acins = new C1AccountingInstallment();
                            C1AccountingInstallmentDetails(acins, dr);
                            accins.Add(acins);
                        }
                    }
                    catch (Exception ex)
                    {
                        accins = null;
                        XtraMessageBox.Show("C1AccountingInstallment_Provider - GetC1AccountingInstallmentByAccSlsIDandAccCustIDList Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    // These ? markers put AccSlsID first, so the sales ID is bound first, the
                    // reverse of the procedure branches. Swapping the two lines below would
                    // compare the sales column with the customer number and the customer column
                    // with the sales number.
                    OleDbCommand cm = new OleDbCommand("select * from C1AccountingInstallment where AccSlsID=? and AccCustID=? order by ID desc", cnn);
                    cm.Parameters.AddWithValue("@accslsid", slsid);
                    cm.Parameters.AddWithValue("@acccustid", custid);
                    OleDbDataReader dr = null;
                    C1AccountingInstallment acins = null;
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        dr = cm.ExecuteReader();
                        while (dr.Read())
                        {
                            acins = new C1AccountingInstallment();
                            C1AccountingInstallmentDetails(acins, dr);
                            accins.Add(acins);
                        }
                    }
                    catch (Exception ex)
                    {
                        accins = null;
                        XtraMessageBox.Show("C1AccountingInstallment_Provider - GetC1AccountingInstallmentByAccSlsIDandAccCustIDList Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
            }
            return accins;
        }

        /// <summary>
        /// Returns the same filtered rows as the list method above, but as a DataTable whose
        /// columns come straight from the result set rather than through the mapper. This method
        /// has no try/catch, so a connection or query error reaches the caller as an exception
        /// instead of a message box.
        /// </summary>
        public static DataTable GetC1AccountingInstallmentByAccSlsIDandAccCustID(int slsid, int custid)
        {
            // The table starts empty, so a query that matches nothing returns a table with no rows
            // rather than null.
            DataTable dt = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1AccountingInstallmentByAccSlsIDandAccCustID");
                cmd.Parameters.AddWithValue("@acccustid", custid);
                cmd.Parameters.AddWithValue("@accslsid", slsid);
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                // Fill opens the connection itself when it finds it closed and closes it again
                // afterwards, which is why this method has no Open or Close calls. If the shared
                // connection is already open, Fill leaves it open.
                sda.Fill(dt);
            }
            else
            {
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetC1AccountingInstallmentByAccSlsIDandAccCustID");
                    cmd.Parameters.AddWithValue("@acccustid", custid);
                    cmd.Parameters.AddWithValue("@accslsid", slsid);
                    OleDbDataAdapter sda = new OleDbDataAdapter(cmd);
                    sda.Fill(dt);
                }
                else
                {
                    // Uses the same statement and the same sales-then-customer binding order as
                    // the Access branch of the list method, so both return rows highest ID first.
                    OleDbCommand cmd = new OleDbCommand("select * from C1AccountingInstallment where AccSlsID=? and AccCustID=? order by ID desc", cnn);
                    cmd.Parameters.AddWithValue("@accslsid", slsid);
                    cmd.Parameters.AddWithValue("@acccustid", custid);
                    OleDbDataAdapter sda = new OleDbDataAdapter(cmd);
                    sda.Fill(dt);
                }
            }
            return dt;
        }

        /// <summary>
        /// Returns the single newest row for a sales ID and customer ID pair, where newest means
        /// highest ID in the Access branch. Returns null when nothing matches or the query fails.
        /// </summary>
        public static C1AccountingInstallment GetLastC1AccountingInstallmentByAccSlsIDandAccCustID(int slsid, int custid)
        {
            C1AccountingInstallment accins = null;

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cm = Tools.GiveCommandSql(cnnSql, "sp_GetLastC1AccountingInstallmentByAccSlsIDandAccCustID");
                cm.Parameters.AddWithValue("@acccustid", custid);
                cm.Parameters.AddWithValue("@accslsid", slsid);
                SqlDataReader dr = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    dr = cm.ExecuteReader();
                    // If a procedure returns several rows, the loop keeps the last one read, and
                    // that is the row this method returns.
                    while (dr.Read())
                    {
                        accins = new C1AccountingInstallment();
                        C1AccountingInstallmentDetailsSql(accins, dr);
                    }
                }
                catch (Exception ex)
                {
                    accins = null;
                    XtraMessageBox.Show("C1AccountingInstallment_Provider - GetLastC1AccountingInstallmentByAccSlsIDandAccCustID Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    OleDbCommand cm = Tools.GiveCommand(cnn, "sp_GetLastC1AccountingInstallmentByAccSlsIDandAccCustID");
                    cm.Parameters.AddWithValue("@acccustid", custid);
                    cm.Parameters.AddWithValue("@accslsid", slsid);
                    OleDbDataReader dr = null;
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        dr = cm.ExecuteReader();
                        while (dr.Read())
                        {
                            accins = new C1AccountingInstallment();
                            C1AccountingInstallmentDetails(accins, dr);
                        }
                    }
                    catch (Exception ex)
                    {
                        accins = null;
                        XtraMessageBox.Show("C1AccountingInstallment_Provider - GetLastC1AccountingInstallmentByAccSlsIDandAccCustID Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    // TOP 1 together with ORDER BY ID desc limits the result to the row with the
                    // highest ID; given rows with IDs 12, 40 and 57, only 57 comes back.
                    OleDbCommand cm = new OleDbCommand("select TOP 1 * from C1AccountingInstallment where AccSlsID=? and AccCustID=? order by ID desc", cnn);
                    cm.Parameters.AddWithValue("@accslsid", slsid);
                    cm.Parameters.AddWithValue("@acccustid", custid);
                    OleDbDataReader dr = null;
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        dr = cm.ExecuteReader();
                        while (dr.Read())
                        {
                            accins = new C1AccountingInstallment();
                            C1AccountingInstallmentDetails(accins, dr);
                        }
                    }
                    catch (Exception ex)
                    {
                        accins = null;
                        XtraMessageBox.Show("C1AccountingInstallment_Provider - GetLastC1AccountingInstallmentByAccSlsIDandAccCustID Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
            }
            return accins;
        }

        /// <summary>
        /// Looks up a row by its cash payment key. If several rows share the key, the one read last
        /// is returned; null comes back for no match or after an error.
        /// </summary>
        public static C1AccountingInstallment GetC1AccountingInstallmentByAccInsCashPaymentInstallment(string cshpayins)
        {
            C1AccountingInstallment accins = null;

            if (Tools.CnnStrSql != "")
            {
                SqlCommand cm = Tools.GiveCommandSql(cnnSql, "sp_GetC1AccountingInstallmentByAccInsCashPaymentInstallment");
                cm.Parameters.AddWithValue("@acccshpayins", cshpayins);
                SqlDataReader dr = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                        cnnSql.Open();
                    dr = cm.ExecuteReader();
                    // Each row read replaces the previous entity, so with duplicate keys the
                    // earlier matches are discarded.
                    while (dr.Read())
                    {
                        accins = new C1AccountingInstallment();
                        C1AccountingInstallmentDetailsSql(accins, dr);
                    }
                }
                catch (Exception ex)
                {
                    accins = null;
                    XtraMessageBox.Show("C1AccountingInstallment_Provider - GetC1AccountingInstallmentByAccInsCashPaymentInstallment Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    OleDbCommand cm = Tools.GiveCommand(cnn, "sp_GetC1AccountingInstallmentByAccInsCashPaymentInstallment");
                    cm.Parameters.AddWithValue("@acccshpayins", cshpayins);
                    OleDbDataReader dr = null;
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        dr = cm.ExecuteReader();
                        while (dr.Read())
                        {
                            accins = new C1AccountingInstallment();
                            C1AccountingInstallmentDetails(accins, dr);
                        }
                    }
                    catch (Exception ex)
                    {
                        accins = null;
                        XtraMessageBox.Show("C1AccountingInstallment_Provider - GetC1AccountingInstallmentByAccInsCashPaymentInstallment Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    OleDbCommand cm = new OleDbCommand("select * from C1AccountingInstallment where AccInsCashPaymentInstallment=?", cnn);
                    // As in the Access delete, a null key becomes an empty string, so the lookup
                    // finds rows whose key is empty; rows with a database-null key are never
                    // matched by =.
                    cm.Parameters.AddWithValue("@acccshpayins", cshpayins ?? "");
                    OleDbDataReader dr = null;
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        dr = cm.ExecuteReader();
                        while (dr.Read())
                        {
                            accins = new C1AccountingInstallment();
                            C1AccountingInstallmentDetails(accins, dr);
                        }
                    }
                    catch (Exception ex)
                    {
                        accins = null;
                        XtraMessageBox.Show("C1AccountingInstallment_Provider - GetC1AccountingInstallmentByAccInsCashPaymentInstallment Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
            }
            return accins;
        }
    }
}
