/*
 * Reads and writes cheque records in a C1Cheque table through one of three back ends, chosen on
 * every call from the connection strings in Tools. SQL Server is used when Tools.CnnStrSql is
 * non-empty. Otherwise an OLE DB source is used, taking the Access branch when Tools.CnnStr
 * contains Data.mdb and the DataBase branch when it does not. Write methods build a parameterised
 * statement, fill it from InsertValues or UpdateValues through AddParameters, and run it on one of
 * two shared static connections; read methods map rows back into a C1Cheque through
 * C1ChequeDetails or C1ChequeDetailsSql, or fill a DataTable. Each method that opens a connection
 * itself closes it in a finally block, so the shared connections are left closed between calls.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.XtraEditors;
using DevExpress.Xpf.Editors;
using DevExpress.XtraReports.UI;

namespace AccountingProject.Facade
{
    /// <summary>
    /// Holds only static members, so callers use it without an instance and every call shares the
    /// two connections below.
    /// </summary>
    public class C1Cheque_Provider
    {
        #region Connection
        /// <summary>
        /// Shared OLE DB connection used by both the Access and DataBase branches; it is created
        /// once from Tools.CnnStr when the class is first used, so a later change to that string
        /// does not reach it.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        /// <summary>
        /// Shared SQL Server connection, built the same way from Tools.CnnStrSql; it is built even
        /// when that string is empty, in which case every method takes an OLE DB branch and this
        /// connection is never opened.
        /// </summary>
        public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);
        #endregion

        /// <summary>
        /// Copies the reader's current row into chq, so it may only be called after Read returned
        /// true. Text columns go through ToString, so a DBNull becomes an empty string, while ID,
        /// the three dates and CVAmount go through Convert, which throws on DBNull; a column name
        /// absent from the result also throws.
        /// </summary>
        public static void C1ChequeDetails(AccountingProject.Entity.C1Cheque chq, OleDbDataReader dr)
        {
            chq.ID = Convert.ToInt32(dr["ID"]);
            chq.ChqRecDate = Convert.ToDateTime(dr["ChqRecDate"]);
            chq.CVType = dr["CVType"].ToString();
            chq.ChqCustomerName = dr["ChqCustomerName"].ToString();
            chq.CVNo = dr["CVNo"].ToString();
            chq.ChqBankCode = dr["ChqBankCode"].ToString();
            chq.ChqBankName = dr["ChqBankName"].ToString();
            chq.ChqBranchCode = dr["ChqBranchCode"].ToString();
            chq.ChqBranchName = dr["ChqBranchName"].ToString();
            chq.ChqAccountNo = dr["ChqAccountNo"].ToString();
            chq.ChqIban = dr["ChqIban"].ToString();
            chq.CVAmount = Convert.ToDecimal(dr["CVAmount"]);
            chq.CVVadeTarih = Convert.ToDateTime(dr["CVVadeTarih"]);
            chq.ChqKesideYeri = dr["ChqKesideYeri"].ToString();
            chq.ChqKesideci = dr["ChqKesideci"].ToString();
            chq.CVVerilisTarih = Convert.ToDateTime(dr["CVVerilisTarih"]);
            chq.ChqTeslimAlan = dr["ChqTeslimAlan"].ToString();
            chq.ChqCekUzYazanAd = dr["ChqCekUzYazanAd"].ToString();
            chq.ChqDetail = dr["ChqDetail"].ToString();
            chq.ChqState = dr["ChqState"].ToString();
            chq.ChqCiro1 = dr["ChqCiro1"].ToString();
            chq.ChqCiro2 = dr["ChqCiro2"].ToString();
            chq.ChqCiro3 = dr["ChqCiro3"].ToString();
            chq.ChqPath = dr["ChqPath"].ToString();
            chq.CVIsPayed = dr["CVIsPayed"].ToString();
            chq.ChqIsOk = dr["ChqIsOk"].ToString();
        }
        /// <summary>
        /// Same mapping as C1ChequeDetails for a SqlDataReader; the column names and conversions
        /// must be kept in step with that method and with the queries that feed both.
        /// </summary>
        public static void C1ChequeDetailsSql(AccountingProject.Entity.C1Cheque chq, SqlDataReader dr)
        {
            chq.ID = Convert.ToInt32(dr["ID"]);
            chq.ChqRecDate = Convert.ToDateTime(dr["ChqRecDate"]);
            chq.CVType = dr["CVType"].ToString();
            chq.ChqCustomerName = dr["ChqCustomerName"].ToString();
            chq.CVNo = dr["CVNo"].ToString();
            chq.ChqBankCode = dr["ChqBankCode"].ToString();
            chq.ChqBankName = dr["ChqBankName"].ToString();
            chq.ChqBranchCode = dr["ChqBranchCode"].ToString();
            chq.ChqBranchName = dr["ChqBranchName"].ToString();
            chq.ChqAccountNo = dr["ChqAccountNo"].ToString();
            chq.ChqIban = dr["ChqIban"].ToString();
            chq.CVAmount = Convert.ToDecimal(dr["CVAmount"]);
            chq.CVVadeTarih = Convert.ToDateTime(dr["CVVadeTarih"]);
            chq.ChqKesideYeri = dr["ChqKesideYeri"].ToString();
            chq.ChqKesideci = dr["ChqKesideci"].ToString();
            chq.CVVerilisTarih = Convert.ToDateTime(dr["CVVerilisTarih"]);
            chq.ChqTeslimAlan = dr["ChqTeslimAlan"].ToString();
            chq.ChqCekUzYazanAd = dr["ChqCekUzYazanAd"].ToString();
            chq.ChqDetail = dr["ChqDetail"].ToString();
            chq.ChqState = dr["ChqState"].ToString();
            chq.ChqCiro1 = dr["ChqCiro1"].ToString();
            chq.ChqCiro2 = dr["ChqCiro2"].ToString();
            chq.ChqCiro3 = dr["ChqCiro3"].ToString();
            chq.ChqPath = dr["ChqPath"].ToString();
            chq.CVIsPayed = dr["CVIsPayed"].ToString();
            chq.ChqIsOk = dr["ChqIsOk"].ToString();
        }

        /// <summary>
        /// Builds the positional values for the insert statements: 24 entries in column order,
        /// matching their 24 placeholders, with CVIsPayed left out because every insert writes the
        /// literal '0' for it. sumstr1 fills the 11th slot, CVAmount, as already formatted amount
        /// text.
        /// </summary>
        private static object[] InsertValues(AccountingProject.Entity.C1Cheque chq, string sumstr1)
        {
            return new object[] { chq.ChqRecDate, chq.CVType, chq.ChqCustomerName, chq.CVNo, chq.ChqBankCode, chq.ChqBankName, chq.ChqBranchCode, chq.ChqBranchName, chq.ChqAccountNo, chq.ChqIban, sumstr1, chq.CVVadeTarih, chq.ChqKesideYeri, chq.ChqKesideci, chq.CVVerilisTarih, chq.ChqTeslimAlan, chq.ChqCekUzYazanAd, chq.ChqDetail, chq.ChqState, chq.ChqCiro1, chq.ChqCiro2, chq.ChqCiro3, chq.ChqPath, chq.ChqIsOk };
        }

        /// <summary>
        /// Update counterpart, also 24 entries. It starts at CVType because ChqRecDate is never
        /// updated, and it includes CVIsPayed as the 23rd entry since updates, unlike inserts, take
        /// it from chq. ID is absent because the update statements append it to their WHERE clause.
        /// </summary>
        private static object[] UpdateValues(AccountingProject.Entity.C1Cheque chq, string sumstr1)
        {
            return new object[] { chq.CVType, chq.ChqCustomerName, chq.CVNo, chq.ChqBankCode, chq.ChqBankName, chq.ChqBranchCode, chq.ChqBranchName, chq.ChqAccountNo, chq.ChqIban, sumstr1, chq.CVVadeTarih, chq.ChqKesideYeri, chq.ChqKesideci, chq.CVVerilisTarih, chq.ChqTeslimAlan, chq.ChqCekUzYazanAd, chq.ChqDetail, chq.ChqState, chq.ChqCiro1, chq.ChqCiro2, chq.ChqCiro3, chq.ChqPath, chq.CVIsPayed, chq.ChqIsOk };
        }

        /// <summary>
        /// OLE DB binds parameters by position, not by name, so every one is named "?" and the
        /// array order alone decides which column receives each value. DateTime values are typed
        /// explicitly as OleDbType.Date; everything else lets AddWithValue infer the type, with
        /// null sent as an empty string.
        /// </summary>
        private static void AddParameters(OleDbCommand kmt, object[] values)
        {
            foreach (object value in values)
            {
                if (value is DateTime)
                {
                    kmt.Parameters.Add("?", OleDbType.Date).Value = value;
                }
                else
                {
                    kmt.Parameters.AddWithValue("?", value ?? "");
                }
            }
        }

        private static void AddParameters(SqlCommand kmt, object[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                kmt.Parameters.AddWithValue("@p" + i, values[i] ?? "");
            }
        }

        /// <summary>
        /// Inserts chq as a new row and returns true when the statement ran without throwing. The
        /// three branches differ only in connection, placeholder style, the set dateformat dmy
        /// prefix and how the amount text is formatted.
        /// </summary>
        public static bool InsertC1Cheque(AccountingProject.Entity.C1Cheque chq)
        {
            bool result = false;
            // An empty SQL Server string selects the OLE DB branches; among them, Data.mdb in the
            // OLE DB string picks Access, which gets neither the dateformat prefix nor the amount
            // rewrite.
            if (Tools.CnnStrSql == "")
            {
                // for DataBase
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    string sumstr1 = "";
                    // CVAmount is sent as text from decimal.ToString, which follows the current
                    // culture; replacing commas with dots turns 1500,75 from a comma-decimal
                    // culture into 1500.75 before the server converts it.
                    sumstr1 = chq.CVAmount.ToString();
                    sumstr1 = sumstr1.Replace(",", ".");
                    // set dateformat dmy runs in the same batch ahead of the insert, so date text
                    // the server converts within it is read as day-month-year. CVIsPayed is
                    // written as the literal '0', which is why 25 columns take only 24
                    // placeholders.
                    OleDbCommand kmt = new OleDbCommand("set dateformat dmy insert into C1Cheque(ChqRecDate,CVType,ChqCustomerName,CVNo,ChqBankCode,ChqBankName,ChqBranchCode,ChqBranchName,ChqAccountNo,ChqIban,CVAmount,CVVadeTarih,ChqKesideYeri,ChqKesideci,CVVerilisTarih,ChqTeslimAlan,ChqCekUzYazanAd,ChqDetail,ChqState,ChqCiro1,ChqCiro2,ChqCiro3,ChqPath,CVIsPayed,ChqIsOk) values(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,'0',?)", cnn);
                    AddParameters(kmt, InsertValues(chq, sumstr1));
                    try
                    {
                        // Opened only when closed, because the connection is static and shared;
                        // the finally below closes it again whether or not the statement
                        // succeeded.
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }
                        kmt.ExecuteNonQuery();
                        result = true;
                    }
                    catch (Exception ex)
                    {
                        // Any failure, including one while opening the connection, ends here: the
                        // user sees the message, the caller gets false, and nothing is rethrown.
                        result = false;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Cheque_Provider - InsertC1Cheque Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    // for Access
                    string sumstr1 = "";
                    // The Access branch sends the amount exactly as decimal.ToString produces it
                    // in the current culture, without the comma replacement, and its statement has
                    // no dateformat prefix.
                    sumstr1 = chq.CVAmount.ToString();
                    OleDbCommand kmt = new OleDbCommand("insert into C1Cheque(ChqRecDate,CVType,ChqCustomerName,CVNo,ChqBankCode,ChqBankName,ChqBranchCode,ChqBranchName,ChqAccountNo,ChqIban,CVAmount,CVVadeTarih,ChqKesideYeri,ChqKesideci,CVVerilisTarih,ChqTeslimAlan,ChqCekUzYazanAd,ChqDetail,ChqState,ChqCiro1,ChqCiro2,ChqCiro3,ChqPath,CVIsPayed,ChqIsOk) values(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,'0',?)", cnn);
                    AddParameters(kmt, InsertValues(chq, sumstr1));
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }
                        kmt.ExecuteNonQuery();
                        result = true;
                    }
                    catch (Exception ex)
                    {
                        result = false;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Cheque_Provider - InsertC1Cheque Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
            }
            else
            {
                // for SqlServer
                string sumstr1 = "";
                // SQL Server gets the same comma-to-dot rewrite as the DataBase branch.
                sumstr1 = chq.CVAmount.ToString();
                sumstr1 = sumstr1.Replace(",", ".");
                // Named form of the same insert: @p0 to @p22 come before the literal '0' and @p23
                // follows it, matching indices 0 to 23 from AddParameters.
                SqlCommand kmt = new SqlCommand("set dateformat dmy insert into C1Cheque(ChqRecDate,CVType,ChqCustomerName,CVNo,ChqBankCode,ChqBankName,ChqBranchCode,ChqBranchName,ChqAccountNo,ChqIban,CVAmount,CVVadeTarih,ChqKesideYeri,ChqKesideci,CVVerilisTarih,ChqTeslimAlan,ChqCekUzYazanAd,ChqDetail,ChqState,ChqCiro1,ChqCiro2,ChqCiro3,ChqPath,CVIsPayed,ChqIsOk) values(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14,@p15,@p16,@p17,@p18,@p19,@p20,@p21,@p22,'0',@p23)", cnnSql);
                AddParameters(kmt, InsertValues(chq, sumstr1));
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    kmt.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Cheque_Provider - InsertC1Cheque Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }

            return result;
        }
        /// <summary>
        /// Overwrites every column except ID and ChqRecDate for the row whose ID equals chq.ID,
        /// returning true if the statement ran without throwing. An ID that matches no row still
        /// yields true, since the affected-row count from ExecuteNonQuery is not checked.
        /// </summary>
        public static bool UpdateC1Cheque(AccountingProject.Entity.C1Cheque chq)
        {
            bool result = false;
            if (Tools.CnnStrSql == "")
            {
                // for DataBase
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    string sumstr1 = "";
                    // Same comma-to-dot rewrite of the amount as in the insert.
                    sumstr1 = chq.CVAmount.ToString();
                    sumstr1 = sumstr1.Replace(",", ".");
                    // chq.ID is concatenated into the WHERE clause rather than bound, so the
                    // parameter list holds exactly the 24 SET values.
                    OleDbCommand kmt = new OleDbCommand("set dateformat dmy Update C1Cheque set CVType=?,ChqCustomerName=?,CVNo=?,ChqBankCode=?,ChqBankName=?,ChqBranchCode=?,ChqBranchName=?,ChqAccountNo=?,ChqIban=?,CVAmount=?,CVVadeTarih=?,ChqKesideYeri=?,ChqKesideci=?,CVVerilisTarih=?,ChqTeslimAlan=?,ChqCekUzYazanAd=?,ChqDetail=?,ChqState=?,ChqCiro1=?,ChqCiro2=?,ChqCiro3=?,ChqPath=?,CVIsPayed=?,ChqIsOk=? where ID=" + chq.ID, cnn);
                    AddParameters(kmt, UpdateValues(chq, sumstr1));
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }
                        kmt.ExecuteNonQuery();
                        result = true;
                    }
                    catch (Exception ex)
                    {
                        result = false;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Cheque_Provider - UpdateC1Cheque Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    // for Access
                    string sumstr1 = "";
                    // As in the Access insert, the amount text keeps the current culture's decimal
                    // separator.
                    sumstr1 = chq.CVAmount.ToString();
                    OleDbCommand kmt = new OleDbCommand("Update C1Cheque set CVType=?,ChqCustomerName=?,CVNo=?,ChqBankCode=?,ChqBankName=?,ChqBranchCode=?,ChqBranchName=?,ChqAccountNo=?,ChqIban=?,CVAmount=?,CVVadeTarih=?,ChqKesideYeri=?,ChqKesideci=?,CVVerilisTarih=?,ChqTeslimAlan=?,ChqCekUzYazanAd=?,ChqDetail=?,ChqState=?,ChqCiro1=?,ChqCiro2=?,ChqCiro3=?,ChqPath=?,CVIsPayed=?,ChqIsOk=? where ID=" + chq.ID, cnn);
                    AddParameters(kmt, UpdateValues(chq, sumstr1));
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }
                        kmt.ExecuteNonQuery();
                        result = true;
                    }
                    catch (Exception ex)
                    {
                        result = false;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Cheque_Provider - UpdateC1Cheque Error:\n" + ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
            }
            else
            {
                // for SqlServer
                string sumstr1 = "";
                sumstr1 = chq.CVAmount.ToString();
                sumstr1 = sumstr1.Replace(",", ".");
                // Named form of the same update; @p0 to @p23 follow the SET order of UpdateValues.
                SqlCommand kmt = new SqlCommand("set dateformat dmy Update C1Cheque set CVType=@p0,ChqCustomerName=@p1,CVNo=@p2,ChqBankCode=@p3,ChqBankName=@p4,ChqBranchCode=@p5,ChqBranchName=@p6,ChqAccountNo=@p7,ChqIban=@p8,CVAmount=@p9,CVVadeTarih=@p10,ChqKesideYeri=@p11,ChqKesideci=@p12,CVVerilisTarih=@p13,ChqTeslimAlan=@p14,ChqCekUzYazanAd=@p15,ChqDetail=@p16,ChqState=@p17,ChqCiro1=@p18,ChqCiro2=@p19,ChqCiro3=@p20,ChqPath=@p21,CVIsPayed=@p22,ChqIsOk=@p23 where ID=" + chq.ID, cnnSql);
                AddParameters(kmt, UpdateValues(chq, sumstr1));
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    kmt.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Cheque_Provider - UpdateC1Cheque Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Deletes the row with the given ID and returns true whenever the command ran without
        /// throwing, including when no row matched. There are only two branches here: Access and
        /// DataBase share one OLE DB statement.
        /// </summary>
        public static bool DeleteC1Cheque(int id)
        {
            bool result = false;
            if (Tools.CnnStrSql != "")
            {
                // for SqlServer
                SqlCommand myCommand = new SqlCommand("Delete from C1Cheque where ID=" + id, cnnSql);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    myCommand.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Cheque_Provider - DeleteC1Cheque Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand myCommand = new OleDbCommand("Delete from C1Cheque where ID=" + id, cnn);
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    myCommand.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Cheque_Provider - DeleteC1Cheque Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }

            return result;
        }
        /// <summary>
        /// Returns the cheque with the given ID, or null when no row matches or when the query or
        /// the row mapping throws, in which case the error is shown first.
        /// </summary>
        public static AccountingProject.Entity.C1Cheque GetC1ChequeByID(int recid)
        {
            AccountingProject.Entity.C1Cheque chq = null;
            if (Tools.CnnStrSql != "")
            {
                // for SqlServer
                SqlCommand myCommand = new SqlCommand("Select * from C1Cheque where ID=" + recid, cnnSql);
                SqlDataReader dr = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    dr = myCommand.ExecuteReader();
                    // Each row read replaces chq, so if several rows shared the ID the last one
                    // would be returned; with no rows chq stays null.
                    while (dr.Read())
                    {
                        chq = new AccountingProject.Entity.C1Cheque();
                        C1ChequeDetailsSql(chq, dr);
                    }
                }
                catch (Exception ex)
                {
                    // Also reached when the row mapping throws, for example on a DBNull in a date
                    // column, so a partly filled object is discarded.
                    chq = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Cheque_Provider - GetC1ChequeByID Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                // for Database
                OleDbCommand myCommand = new OleDbCommand("Select * from C1Cheque where ID=" + recid, cnn);
                OleDbDataReader dr = null;
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    dr = myCommand.ExecuteReader();
                    while (dr.Read())
                    {
                        chq = new AccountingProject.Entity.C1Cheque();
                        C1ChequeDetails(chq, dr);
                    }
                }
                catch (Exception ex)
                {
                    chq = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Cheque_Provider - GetC1ChequeByID Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return chq;
        }
        /// <summary>
        /// Returns a DataTable of cheques. This method has no try block, so errors reach the
        /// caller; Fill opens a closed connection itself and closes it again afterwards.
        /// </summary>
        public static DataTable GetAllC1Cheque()
        {
            DataTable myTable = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                // for SqlServer
                SqlCommand myCommand = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1Cheque");
                // The SQL Server and DataBase branches run whatever command Tools builds for the
                // name sp_GetAllC1Cheque, so their columns, filter and order are decided there,
                // not here.
                SqlDataAdapter da = new SqlDataAdapter(myCommand);
                da.Fill(myTable);
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    // for DataBase
                    OleDbCommand myCommand = Tools.GiveCommand(cnn, "sp_GetAllC1Cheque");
                    OleDbDataAdapter da = new OleDbDataAdapter(myCommand);
                    da.Fill(myTable);
                }
                else
                {
                    // for Access
                    OleDbCommand myCommand = new OleDbCommand("Select ID,CVType,CVNo,CVAmount,CVVadeTarih,CVVerilisTarih,CVIsPayed from C1Cheque where ChqIsOk='1' order by CVVadeTarih desc", cnn);
                    OleDbDataAdapter da = new OleDbDataAdapter(myCommand);
                    da.Fill(myTable);
                }
            }

            return myTable;
        }

        /// <summary>
        /// Same structure and error behaviour as GetAllC1Cheque, using the commands Tools builds
        /// for sp_C1ChequeTracing on the SQL Server and DataBase branches.
        /// </summary>
        public static DataTable C1ChequeTracing()
        {
            DataTable myTable = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                // for SqlServer
                SqlCommand myCommand = Tools.GiveCommandSql(cnnSql, "sp_C1ChequeTracing");
                SqlDataAdapter da = new SqlDataAdapter(myCommand);
                da.Fill(myTable);
            }
            else
            {
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    // for DataBase
                    OleDbCommand myCommand = Tools.GiveCommand(cnn, "sp_C1ChequeTracing");
                    OleDbDataAdapter da = new OleDbDataAdapter(myCommand);
                    da.Fill(myTable);
                }
                else
                {
                    // for Access
                    OleDbCommand myCommand = new OleDbCommand("Select ID,CVType,CVNo,CVAmount,CVVadeTarih,CVVerilisTarih from C1Cheque where CVIsPayed='0' and ChqIsOk='1'", cnn);
                    OleDbDataAdapter da = new OleDbDataAdapter(myCommand);
                    da.Fill(myTable);
                }
            }

            return myTable;
        }

        /// <summary>
        /// Returns an ID from C1Cheque, or 0 when no row comes back or any error occurs. Errors
        /// here are swallowed without a message.
        /// </summary>
        public static int GetLastC1ChequeID()
        {
            int ChqId = 0;

            if (Tools.CnnStrSql != "")
            {
                // for SqlServer
                SqlCommand myCommand = Tools.GiveCommandSql(cnnSql, "sp_GetLastC1ChequeID");
                SqlDataReader dr = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    dr = myCommand.ExecuteReader();
                    // Reads every returned row and keeps the ID of the last one, so the command's
                    // row order decides the result.
                    while (dr.Read())
                    {
                        ChqId = Convert.ToInt32(dr["ID"]);
                    }
                }
                catch
                {
                    // Plain catch: no message is shown and 0 is returned just as when no row
                    // exists, so callers cannot tell the two cases apart.
                    ChqId = 0;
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
                    // for DataBase
                    OleDbCommand myCommand = Tools.GiveCommand(cnn, "sp_GetLastC1ChequeID");
                    OleDbDataReader dr = null;
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }
                        dr = myCommand.ExecuteReader();
                        while (dr.Read())
                        {
                            ChqId = Convert.ToInt32(dr["ID"]);
                        }
                    }
                    catch
                    {
                        ChqId = 0;
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
                else
                {
                    // for Access
                    OleDbCommand myCommand = new OleDbCommand("Select Top 1 ID from C1Cheque where ChqIsOk='0' order by ID desc", cnn);
                    // The Access query returns the highest ID among rows with ChqIsOk='0'; Top 1
                    // with descending order yields at most one row.
                    OleDbDataReader dr = null;
                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }
                        dr = myCommand.ExecuteReader();
                        while (dr.Read())
                        {
                            ChqId = Convert.ToInt32(dr["ID"]);
                        }
                    }
                    catch
                    {
                        ChqId = 0;
                    }
                    finally
                    {
                        cnn.Close();
                    }
                }
            }
            return ChqId;
        }
    }
}
