/*
 * Stores, reads, updates and deletes C1Buying rows. Each method picks one of three data paths at
 * call time. A non-empty Tools.CnnStrSql selects SQL Server stored procedures over the static
 * SqlConnection. Otherwise a Tools.CnnStr without "Data.mdb" selects OleDb calls to the same
 * procedure names, and anything else runs inline SQL with positional ? parameters against the file
 * database. Every method shares the two static connections: command-based methods open them only
 * when closed and close them in finally, while DataTable methods leave that to the adapter's Fill.
 * Reader rows are copied into the entity by C1BuyingDetails or C1BuyingDetailsSql. Most command
 * errors are shown in a DevExpress message box and returned as false or null, the last-ID lookup
 * returns 0 silently, and Fill errors reach the caller.
 */
using System;
using System.Linq;
using AccountingProject;
using System.Data.OleDb;
using System.Data;
using System.Data.SqlClient;
using DevExpress.XtraEditors;

namespace AccountingProject.Facade
{
    /// <summary>
    /// All members are static, so there is no per-instance state. Every call goes through the two
    /// shared connections below and reads Tools' connection strings each time it chooses a path.
    /// </summary>
    public class C1Buying_Provider
    {
        /// <summary>
        /// Created once from Tools.CnnStr when the class initializes, so later changes to
        /// Tools.CnnStr alter which branch runs but not what this connection points at. Both the
        /// OleDb procedure path and the Data.mdb path use it.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        /// <summary>
        /// Created once from Tools.CnnStrSql at class initialization and used only on the SQL
        /// Server paths, which are chosen whenever that string is non-empty.
        /// </summary>
        public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);

        /// <summary>
        /// Copies the current OleDb reader row into byg, so the reader must already be positioned
        /// on a row and expose every column named here, or the indexer throws. Text columns go
        /// through ToString, so a DBNull becomes empty text, but the int, decimal and DateTime
        /// conversions throw on DBNull and the calling method's catch then returns null.
        /// </summary>
        public static void C1BuyingDetails(AccountingProject.Entity.C1Buying byg, OleDbDataReader dr)
        {
            byg.ID = System.Convert.ToInt32(dr["ID"]);
            byg.BygRecDate = System.Convert.ToDateTime(dr["BygRecDate"]);
            byg.CustID = System.Convert.ToInt32(dr["CustID"]);
            byg.BygDate = System.Convert.ToDateTime(dr["BygDate"]);
            byg.BygPayMethod = dr["BygPayMethod"].ToString();
            byg.BygTTLAmount = System.Convert.ToDecimal(dr["BygTTLAmount"]);
            byg.BygTTLKDV = System.Convert.ToDecimal(dr["BygTTLKDV"]);
            byg.BygTTLGeneralAmount = System.Convert.ToDecimal(dr["BygTTLGeneralAmount"]);
            byg.BygInvoiceNo = dr["BygInvoiceNo"].ToString();
            byg.BygDetails = dr["BygDetails"].ToString();
            byg.BygExType = dr["BygExType"].ToString();
            byg.BygCreditDay = System.Convert.ToInt32(dr["BygCreditDay"]);
            byg.BygChequebillID = System.Convert.ToInt32(dr["BygChequebillID"]);
            byg.BygCreditCashAmount = System.Convert.ToDecimal(dr["BygCreditCashAmount"]);
            byg.BygCreditDate = System.Convert.ToDateTime(dr["BygCreditDate"]);
            byg.BygCreditPayed = dr["BygCreditPayed"].ToString();
            byg.BygRecPerson = dr["BygRecPerson"].ToString();
            byg.BygFileName = dr["BygFileName"].ToString();
            // BygCashPaymentInstallment is read back here even though the Data.mdb insert leaves
            // it out; it gets its value through UpdateC1SalesBygCashPaymentInstallment.
            byg.BygCashPaymentInstallment = dr["BygCashPaymentInstallment"].ToString();
        }

        /// <summary>
        /// Same column-to-property mapping as C1BuyingDetails, but for a SqlDataReader. A column
        /// added or renamed must be changed in both methods to keep the SQL Server and OleDb reads
        /// in step.
        /// </summary>
        public static void C1BuyingDetailsSql(AccountingProject.Entity.C1Buying byg, SqlDataReader dr)
        {
            byg.ID = System.Convert.ToInt32(dr["ID"]);
            byg.BygRecDate = System.Convert.ToDateTime(dr["BygRecDate"]);
            byg.CustID = System.Convert.ToInt32(dr["CustID"]);
            byg.BygDate = System.Convert.ToDateTime(dr["BygDate"]);
            byg.BygPayMethod = dr["BygPayMethod"].ToString();
            byg.BygTTLAmount = System.Convert.ToDecimal(dr["BygTTLAmount"]);
            byg.BygTTLKDV = System.Convert.ToDecimal(dr["BygTTLKDV"]);
            byg.BygTTLGeneralAmount = System.Convert.ToDecimal(dr["BygTTLGeneralAmount"]);
            byg.BygInvoiceNo = dr["BygInvoiceNo"].ToString();
            byg.BygDetails = dr["BygDetails"].ToString();
            byg.BygExType = dr["BygExType"].ToString();
            byg.BygCreditDay = System.Convert.ToInt32(dr["BygCreditDay"]);
            byg.BygChequebillID = System.Convert.ToInt32(dr["BygChequebillID"]);
            byg.BygCreditCashAmount = System.Convert.ToDecimal(dr["BygCreditCashAmount"]);
            byg.BygCreditDate = System.Convert.ToDateTime(dr["BygCreditDate"]);
            byg.BygCreditPayed = dr["BygCreditPayed"].ToString();
            byg.BygRecPerson = dr["BygRecPerson"].ToString();
            byg.BygFileName = dr["BygFileName"].ToString();
            byg.BygCashPaymentInstallment = dr["BygCashPaymentInstallment"].ToString();
        }

        /// <summary>
        /// Inserts byg and returns true when opening the connection and running the command raised
        /// no exception; the affected row count is not checked. The new row's ID is not returned
        /// here, and GetC1BuyingLastID reads it separately.
        /// </summary>
        public static bool InsertC1Buying(AccountingProject.Entity.C1Buying byg)
        {
            bool insrec = false;

            // Any non-empty CnnStrSql means SQL Server, whatever Tools.CnnStr contains; only an
            // empty value reaches the OleDb branches.
            if (Tools.CnnStrSql != "")
            {
                #region SQL

                // Decimals go to the procedure as text. Under a culture with a comma decimal
                // separator, 1234.56m prints as "1234,56" and the Replace turns it into "1234.56".
                // Decimal.ToString() writes no group separators, so the decimal comma is the only
                // one replaced.
                string ttlamnt = "";
                ttlamnt = byg.BygTTLAmount.ToString();
                ttlamnt = ttlamnt.Replace(",", ".");
                string bygttlkdv = "";
                bygttlkdv = byg.BygTTLKDV.ToString();
                bygttlkdv = bygttlkdv.Replace(",", ".");
                string generalamnt = "";
                generalamnt = byg.BygTTLGeneralAmount.ToString();
                generalamnt = generalamnt.Replace(",", ".");
                string bygcrdtcshamnt = "";
                bygcrdtcshamnt = byg.BygCreditCashAmount.ToString();
                bygcrdtcshamnt = bygcrdtcshamnt.Replace(",", ".");

                // The command for the named procedure comes from Tools.GiveCommandSql on the
                // shared SQL connection. Every entity field is passed, with the installment text
                // replaced below.
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_InsertC1Buying");
                cmd.Parameters.AddWithValue("@bygpaymet", byg.BygPayMethod);
                cmd.Parameters.AddWithValue("@byginvno", byg.BygInvoiceNo);
                cmd.Parameters.AddWithValue("@bygdetails", byg.BygDetails);
                cmd.Parameters.AddWithValue("@bygextype", byg.BygExType);
                cmd.Parameters.AddWithValue("@bygcrdtpayed", byg.BygCreditPayed);
                cmd.Parameters.AddWithValue("@bygrecpers", byg.BygRecPerson);
                cmd.Parameters.AddWithValue("@bygfilename", byg.BygFileName);
                // On both procedure paths the installment column is always sent as empty text,
                // whatever byg holds; UpdateC1SalesBygCashPaymentInstallment writes it by ID.
                cmd.Parameters.AddWithValue("@bygcashpayins", "");
                cmd.Parameters.AddWithValue("@bygrecdate", byg.BygRecDate);
                cmd.Parameters.AddWithValue("@bygdate", byg.BygDate);
                cmd.Parameters.AddWithValue("@bygcrdtdate", byg.BygCreditDate);
                cmd.Parameters.AddWithValue("@bygttlamnt", ttlamnt);
                cmd.Parameters.AddWithValue("@bygttlkdv", bygttlkdv);
                cmd.Parameters.AddWithValue("@bygttlgenamnt", generalamnt);
                cmd.Parameters.AddWithValue("@bygcrdtcshamnt", bygcrdtcshamnt);
                cmd.Parameters.AddWithValue("@custid",byg.CustID);
                cmd.Parameters.AddWithValue("@bygcrdtday", byg.BygCreditDay);
                cmd.Parameters.AddWithValue("@bygchqbilno", byg.BygChequebillID);

                // Opens only when closed because the connection object is shared. The finally
                // closes it in every case, so even a connection that was already open is left
                // closed after this call.
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    cmd.ExecuteNonQuery();
                    insrec = true;
                }
                catch (Exception Ex)
                {
                    insrec = false;
                    // The exception is shown to the user and not rethrown, so the caller only
                    // learns of the failure through the false result.
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Buying_Provider - InsertC1Buying Error:\n" + Ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }

                #endregion
            }
            else
            {
                // A plain substring test: any OleDb connection string that lacks "Data.mdb" is
                // treated as a server database and gets the same procedure names as the SQL Server
                // branch.
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    #region Server Sql OleDB

                    string ttlamnt = "";
                    ttlamnt = byg.BygTTLAmount.ToString();
                    ttlamnt = ttlamnt.Replace(",", ".");
                    string bygttlkdv = "";
                    bygttlkdv = byg.BygTTLKDV.ToString();
                    bygttlkdv = bygttlkdv.Replace(",", ".");
                    string generalamnt = "";
                    generalamnt = byg.BygTTLGeneralAmount.ToString();
                    generalamnt = generalamnt.Replace(",", ".");
                    string bygcrdtcshamnt = "";
                    bygcrdtcshamnt = byg.BygCreditCashAmount.ToString();
                    bygcrdtcshamnt = bygcrdtcshamnt.Replace(",", ".");

                    // Same parameters, comma-to-dot decimal text and empty installment value as
                    // the SQL Server branch, built by Tools.GiveCommand on the shared OleDb
                    // connection.
                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_InsertC1Buying");
                    cmd.Parameters.AddWithValue("@bygpaymet", byg.BygPayMethod);
                    cmd.Parameters.AddWithValue("@byginvno", byg.BygInvoiceNo);
                    cmd.Parameters.AddWithValue("@bygdetails", byg.BygDetails);
                    cmd.Parameters.AddWithValue("@bygextype", byg.BygExType);
                    cmd.Parameters.AddWithValue("@bygcrdtpayed", byg.BygCreditPayed);
                    cmd.Parameters.AddWithValue("@bygrecpers", byg.BygRecPerson);
                    cmd.Parameters.AddWithValue("@bygfilename", byg.BygFileName);
                    cmd.Parameters.AddWithValue("@bygcashpayins", "");
                    cmd.Parameters.AddWithValue("@bygrecdate", byg.BygRecDate);
                    cmd.Parameters.AddWithValue("@bygdate", byg.BygDate);
                    cmd.Parameters.AddWithValue("@bygcrdtdate", byg.BygCreditDate);
                    cmd.Parameters.AddWithValue("@bygttlamnt", ttlamnt);
                    cmd.Parameters.AddWithValue("@bygttlkdv", bygttlkdv);
                    cmd.Parameters.AddWithValue("@bygttlgenamnt", generalamnt);
                    cmd.Parameters.AddWithValue("@bygcrdtcshamnt", bygcrdtcshamnt);
                    cmd.Parameters.AddWithValue("@custid", byg.CustID);
                    cmd.Parameters.AddWithValue("@bygcrdtday", byg.BygCreditDay);
                    cmd.Parameters.AddWithValue("@bygchqbilno", byg.BygChequebillID);

                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }
                        cmd.ExecuteNonQuery();
                        insrec = true;
                    }
                    catch (Exception Ex)
                    {
                        insrec = false;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Buying_Provider - InsertC1Buying Error:\n" + Ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }

                    #endregion
                }
                else
                {
                    #region Desktop OLDB

                    // Here the decimals stay in current-culture text with no comma replacement, so
                    // converting that text into the numeric columns is left to the provider.
                    string ttlamnt = "";
                    ttlamnt = byg.BygTTLAmount.ToString();
                    string bygttlkdv = "";
                    bygttlkdv = byg.BygTTLKDV.ToString();
                    string generalamnt = "";
                    generalamnt = byg.BygTTLGeneralAmount.ToString();
                    string bygcrdtcshamnt = "";
                    bygcrdtcshamnt = byg.BygCreditCashAmount.ToString();

                    // Seventeen ? markers are filled strictly by position, and OleDb ignores the
                    // parameter names. The Add calls below must therefore stay in exactly this
                    // column order. BygCashPaymentInstallment is not in the list, so the row gets
                    // the table's default for it.
                    OleDbCommand cmd = new OleDbCommand("insert into C1Buying(BygRecDate,CustID,BygDate,BygPayMethod,BygTTLAmount,BygTTLKDV,BygTTLGeneralAmount,BygInvoiceNo,BygDetails,BygExType,BygRecPerson,BygFileName,BygCreditDay,BygChequebillID,BygCreditCashAmount,BygCreditDate,BygCreditPayed) values(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)", cnn);
                    // The three date values are typed explicitly as OleDbType.Date rather than
                    // left to AddWithValue's inference.
                    cmd.Parameters.Add("@bygrecdate", OleDbType.Date).Value = byg.BygRecDate;
                    cmd.Parameters.AddWithValue("@custid", byg.CustID);
                    cmd.Parameters.Add("@bygdate", OleDbType.Date).Value = byg.BygDate;
                    // Only this path replaces null strings with empty text; the procedure paths
                    // pass byg's string values unchanged.
                    cmd.Parameters.AddWithValue("@bygpaymet", byg.BygPayMethod ?? "");
                    cmd.Parameters.AddWithValue("@bygttlamnt", ttlamnt);
                    cmd.Parameters.AddWithValue("@bygttlkdv", bygttlkdv);
                    cmd.Parameters.AddWithValue("@bygttlgenamnt", generalamnt);
                    cmd.Parameters.AddWithValue("@byginvno", byg.BygInvoiceNo ?? "");
                    cmd.Parameters.AddWithValue("@bygdetails", byg.BygDetails ?? "");
                    cmd.Parameters.AddWithValue("@bygextype", byg.BygExType ?? "");
                    cmd.Parameters.AddWithValue("@bygrecpers", byg.BygRecPerson ?? "");
                    cmd.Parameters.AddWithValue("@bygfilename", byg.BygFileName ?? "");
                    cmd.Parameters.AddWithValue("@bygcrdtday", byg.BygCreditDay);
                    cmd.Parameters.AddWithValue("@bygchqbilno", byg.BygChequebillID);
                    cmd.Parameters.AddWithValue("@bygcrdtcshamnt", bygcrdtcshamnt);
                    cmd.Parameters.Add("@bygcrdtdate", OleDbType.Date).Value = byg.BygCreditDate;
                    cmd.Parameters.AddWithValue("@bygcrdtpayed", byg.BygCreditPayed ?? "");

                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }
                        cmd.ExecuteNonQuery();
                        insrec = true;
                    }
                    catch (Exception Ex)
                    {
                        insrec = false;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Buying_Provider - InsertC1Buying Error:\n" + Ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }

                    #endregion
                }
            }

            // Carries false from any caught exception on the chosen path, otherwise true.
            return insrec;
        }

        /// <summary>
        /// Sets BygCashPaymentInstallment on the C1Buying row whose ID equals slsid. It returns
        /// true whenever no exception occurs, including when no row has that ID.
        /// </summary>
        public static bool UpdateC1SalesBygCashPaymentInstallment(int slsid, string slscshpayins)
        {
            bool updtrec = false;

            if (Tools.CnnStrSql != "")
            {
                #region SQL

                // Same three-way backend choice as InsertC1Buying. Both procedure paths pass
                // slscshpayins as given, null included.
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_UpdateC1SalesBygCashPaymentInstallment");
                cmd.Parameters.AddWithValue("@bygcashpayins", slscshpayins);
                cmd.Parameters.AddWithValue("@id", slsid);

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    cmd.ExecuteNonQuery();
                    updtrec = true;
                }
                catch (Exception Ex)
                {
                    updtrec = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Buying_Provider - UpdateC1SalesBygCashPaymentInstallment Error:\n" + Ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }

                #endregion
            }
            else
            {
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    #region Server Sql OleDB

                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_UpdateC1SalesBygCashPaymentInstallment");
                    cmd.Parameters.AddWithValue("@bygcashpayins", slscshpayins);
                    cmd.Parameters.AddWithValue("@id", slsid);

                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }
                        cmd.ExecuteNonQuery();
                        updtrec = true;
                    }
                    catch (Exception Ex)
                    {
                        updtrec = false;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Buying_Provider - UpdateC1SalesBygCashPaymentInstallment Error:\n" + Ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }

                    #endregion
                }
                else
                {
                    #region Desktop OLDB

                    // The value marker comes before the ID marker, so the two Add calls below must
                    // keep this order for positional binding.
                    OleDbCommand cmd = new OleDbCommand("update C1Buying set BygCashPaymentInstallment=? where ID=?", cnn);
                    cmd.Parameters.AddWithValue("@bygcashpayins", slscshpayins ?? "");
                    cmd.Parameters.AddWithValue("@id", slsid);

                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }
                        cmd.ExecuteNonQuery();
                        updtrec = true;
                    }
                    catch (Exception Ex)
                    {
                        updtrec = false;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Buying_Provider - UpdateC1SalesBygCashPaymentInstallment Error:\n" + Ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }

                    #endregion
                }
            }

            return updtrec;
        }

        /// <summary>
        /// Deletes the row with this ID on whichever path applies. True means the command ran, not
        /// that a row existed, so deleting an ID that is not there still returns true.
        /// </summary>
        public static bool DeleteC1Buying(int id)
        {
            bool delrec = false;

            if (Tools.CnnStrSql != "")
            {
                #region SQL

                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_DeleteC1Buying");
                cmd.Parameters.AddWithValue("@id", id);

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    cmd.ExecuteNonQuery();
                    // Set only after ExecuteNonQuery returns, so a failure to open the connection
                    // also yields false.
                    delrec = true;
                }
                catch (Exception Ex)
                {
                    delrec = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Buying_Provider - DeleteC1Buying Error:\n" + Ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }

                #endregion
            }
            else
            {
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    #region Server Sql OleDB

                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_DeleteC1Buying");
                    cmd.Parameters.AddWithValue("@id", id);

                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }
                        cmd.ExecuteNonQuery();
                        delrec = true;
                    }
                    catch (Exception Ex)
                    {
                        delrec = false;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Buying_Provider - DeleteC1Buying Error:\n" + Ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }

                    #endregion
                }
                else
                {
                    #region Desktop OLDB

                    // The int is appended as its digits: id 15 produces "delete from C1Buying
                    // where ID=15". No parameter object is used on this path.
                    OleDbCommand cmd = new OleDbCommand("delete from C1Buying where ID=" + id + "", cnn);

                    try
                    {
                        if (cnn.State == ConnectionState.Closed)
                        {
                            cnn.Open();
                        }
                        cmd.ExecuteNonQuery();
                        delrec = true;
                    }
                    catch (Exception Ex)
                    {
                        delrec = false;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Buying_Provider - DeleteC1Buying Error:\n" + Ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }

                    #endregion
                }
            }

            return delrec;
        }

        /// <summary>
        /// Loads one record by ID. It returns null when no row matches or when opening, reading or
        /// converting any column fails.
        /// </summary>
        public static AccountingProject.Entity.C1Buying GetC1BuyingByID(int recid)
        {
            AccountingProject.Entity.C1Buying byg = null;

            if (Tools.CnnStrSql != "")
            {
                #region SQL

                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1BuyingByID");
                cmd.Parameters.AddWithValue("@id", recid);

                SqlDataReader dr = null;

                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    dr = cmd.ExecuteReader();

                    // Each row read replaces byg with a fresh entity, so if the query returns
                    // several rows, the last one is the result.
                    while (dr.Read())
                    {
                        byg = new AccountingProject.Entity.C1Buying();
                        C1BuyingDetailsSql(byg, dr);
                    }
                }
                catch (Exception Ex)
                {
                    // Drops any partly filled entity, for example one whose DBNull date made
                    // C1BuyingDetailsSql throw midway through copying.
                    byg = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1Buying_Provider - GetC1BuyingByID Error:\n" + Ex.Message);
                }
                finally
                {
                    // The reader is never closed on its own; closing the shared connection here
                    // ends it.
                    cnnSql.Close();
                }

                #endregion
            }
            else
            {
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    #region Server Sql OleDB

                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetC1BuyingByID");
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
                            byg = new AccountingProject.Entity.C1Buying();
                            C1BuyingDetails(byg, dr);
                        }
                    }
                    catch (Exception Ex)
                    {
                        byg = null;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Buying_Provider - GetC1BuyingByID Error:\n" + Ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }

                    #endregion
                }
                else
                {
                    #region Desktop OLDB

                    // Selects all columns because C1BuyingDetails reads every field by name, and a
                    // narrower list would make it throw.
                    OleDbCommand cmd = new OleDbCommand("Select * from C1Buying where ID=" + recid + "", cnn);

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
                            byg = new AccountingProject.Entity.C1Buying();
                            C1BuyingDetails(byg, dr);
                        }
                    }
                    catch (Exception Ex)
                    {
                        byg = null;
                        DevExpress.XtraEditors.XtraMessageBox.Show("C1Buying_Provider - GetC1BuyingByID Error:\n" + Ex.Message);
                    }
                    finally
                    {
                        cnn.Close();
                    }

                    #endregion
                }
            }

            return byg;
        }

        /// <summary>
        /// Returns the ID from the last row the lookup yields. It returns 0 when there are no rows
        /// or anything fails, and unlike the other methods it shows no message.
        /// </summary>
        public static int GetC1BuyingLastID()
        {
            int recid = 0;

            if (Tools.CnnStrSql != "")
            {
                #region SQL

                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1BuyingLastID");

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
                        // Each row read overwrites recid, so the value kept comes from the final
                        // row. A DBNull ID makes Convert.ToInt32 throw into the catch.
                        recid = System.Convert.ToInt32(dr["ID"]);
                    }
                }
                catch
                {
                    // Errors are dropped without a message, so a result of 0 stands both for an
                    // empty table and for a failed lookup.
                    recid = 0;
                }
                finally
                {
                    cnnSql.Close();
                }

                #endregion
            }
            else
            {
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    #region Server Sql OleDB

                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetC1BuyingLastID");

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
                            recid = System.Convert.ToInt32(dr["ID"]);
                        }
                    }
                    catch
                    {
                        recid = 0;
                    }
                    finally
                    {
                        cnn.Close();
                    }

                    #endregion
                }
                else
                {
                    #region Desktop OLDB

                    // Sorting by ID descending and keeping one row returns the highest ID: with
                    // IDs 3, 7 and 12 in the table, recid ends as 12.
                    OleDbCommand cmd = new OleDbCommand("Select TOP 1 ID from C1Buying order by ID desc", cnn);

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
                            recid = System.Convert.ToInt32(dr["ID"]);
                        }
                    }
                    catch
                    {
                        recid = 0;
                    }
                    finally
                    {
                        cnn.Close();
                    }

                    #endregion
                }
            }

            return recid;
        }

        /// <summary>
        /// Returns a list table that is empty, never null, when nothing matches. Fill opens the
        /// shared connection itself when it is closed and restores that state, which is why no Open
        /// or Close appears. Exceptions are not caught here.
        /// </summary>
        public static DataTable GetAllC1BuyingList()
        {
            DataTable dt = new DataTable();

            if (Tools.CnnStrSql != "")
            {
                #region SQL

                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1BuyingList");
                // The adapter fills dt with the procedure's first result set through the shared
                // SQL connection.
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);

                #endregion
            }
            else
            {
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    #region Server Sql OleDB

                    OleDbCommand cmd = Tools.GiveCommand(cnn, "sp_GetAllC1BuyingList");
                    OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                    da.Fill(dt);

                    #endregion
                }
                else
                {
                    #region Desktop OLDB

                    // The inner join to C1Customers leaves out any C1Buying row whose CustID has
                    // no matching customer. The query returns eight columns with the newest IDs
                    // first.
                    OleDbCommand cmd = new OleDbCommand("Select byg.ID,byg.BygDate,byg.BygTTLGeneralAmount,byg.BygInvoiceNo,byg.BygExType,byg.BygPayMethod,cst.CustCode,cst.CustTitle from (C1Buying byg inner join C1Customers cst on byg.CustID=cst.ID ) order by byg.ID desc", cnn);
                    OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                    da.Fill(dt);

                    #endregion
                }
            }

            return dt;
        }

        /// <summary>
        /// Totals BygTTLGeneralAmount over rows of the given BygExType. Every path reads the first
        /// row's ttl column and falls back to 0 when there is no row or the value cannot be
        /// converted.
        /// </summary>
        public static Decimal GetC1SalesSumBygTTLGeneralAmountByBygExType(string exinctype)
        {
            Decimal ttl = 0;

            if (Tools.CnnStrSql != "")
            {
                #region SQL
                DataTable dt1 = new DataTable();
                SqlCommand cmd1 = Tools.GiveCommandSql(cnnSql, "sp_GetC1SalesSumBygTTLGeneralAmountByBygExType");
                cmd1.Parameters.AddWithValue("@bygextype", exinctype);
                SqlDataAdapter da1 = new SqlDataAdapter(cmd1);
                // Fill handles opening and closing the connection. Its exceptions are not caught,
                // unlike the conversion below.
                da1.Fill(dt1);
                if (dt1 != null)
                {
                    if (dt1.Rows.Count > 0)
                    {
                        try
                        {
                            // SUM over zero matching rows gives one row whose ttl is NULL.
                            // Convert.ToDecimal throws on that DBNull, and the catch turns the
                            // result into 0.
                            ttl = System.Convert.ToDecimal(dt1.Rows[0]["ttl"]);
                        }
                        catch (Exception)
                        {
                            ttl = 0;
                        }
                    }
                }
                #endregion
            }
            else
            {
                #region Access
                DataTable dt1 = new DataTable();
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    #region Sql OleDB

                    // Same procedure name and ttl column as the SQL Server branch, run through
                    // Tools.GiveCommand on the shared OleDb connection.
                    OleDbCommand cmd1 = Tools.GiveCommand(cnn, "sp_GetC1SalesSumBygTTLGeneralAmountByBygExType");
                    cmd1.Parameters.AddWithValue("@bygextype", exinctype);
                    OleDbDataAdapter da1 = new OleDbDataAdapter(cmd1);
                    da1.Fill(dt1);
                    if (dt1 != null)
                    {
                        if (dt1.Rows.Count > 0)
                        {
                            try
                            {
                                ttl = System.Convert.ToDecimal(dt1.Rows[0]["ttl"]);
                            }
                            catch (Exception)
                            {
                                ttl = 0;
                            }
                        }
                    }

                    #endregion
                }
                else
                {
                    #region Desktop OLDB
                    // The single ? is bound by position to the one parameter below, and the alias
                    // ttl is what the code reads afterwards.
                    OleDbCommand cmd1 = new OleDbCommand("select sum(BygTTLGeneralAmount) as ttl  from C1Buying where BygExType=?", cnn);
                    // A null type becomes empty text, so it matches only rows whose BygExType is
                    // an empty string.
                    cmd1.Parameters.AddWithValue("@bygextype", exinctype ?? "");
                    OleDbDataAdapter da1 = new OleDbDataAdapter(cmd1);
                    da1.Fill(dt1);
                    if (dt1 != null)
                    {
                        if (dt1.Rows.Count > 0)
                        {
                            try
                            {
                                ttl = System.Convert.ToDecimal(dt1.Rows[0]["ttl"]);
                            }
                            catch (Exception)
                            {
                                ttl = 0;
                            }
                        }
                    }

                    #endregion
                }
                #endregion
            }

            return ttl;
        }

        /// <summary>
        /// Returns true when at least one C1Buying row has this CustID, and false otherwise.
        /// </summary>
        public static bool ControlCustIDC1Buying(int custid)
        {
            bool ctrlret = false;

            if (Tools.CnnStrSql != "")
            {
                #region SQl

                DataTable dtctrl = new DataTable();
                // The int custid is appended as digits. Every column of every matching row is
                // loaded, but only Rows.Count decides the result. Fill opens and closes the shared
                // connection, and its errors reach the caller.
                SqlCommand cmdctrl = new SqlCommand("Select * from C1Buying  where CustID=" + custid + "", cnnSql);
                SqlDataAdapter dactrl = new SqlDataAdapter(cmdctrl);
                dactrl.Fill(dtctrl);
                if (dtctrl != null)
                {
                    if (dtctrl.Rows.Count > 0)
                    {
                        ctrlret = true;
                    }
                }

                #endregion
            }
            else
            {
                #region Access

                DataTable dtctrl = new DataTable();
                // This branch skips the Data.mdb test: both the server and the file connection run
                // the same inline query on cnn.
                OleDbCommand cmdctrl = new OleDbCommand("Select * from C1Buying  where CustID=" + custid + "", cnn);
                OleDbDataAdapter dactrl = new OleDbDataAdapter(cmdctrl);
                dactrl.Fill(dtctrl);
                if (dtctrl != null)
                {
                    if (dtctrl.Rows.Count > 0)
                    {
                        ctrlret = true;
                    }
                }

                #endregion
            }

            return ctrlret;
        }
    }
}
