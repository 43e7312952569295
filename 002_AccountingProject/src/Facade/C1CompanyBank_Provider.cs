/*
 * Reads and writes rows of the C1CompanyBank table through one of two backends, chosen again on
 * every call: SQL Server when Tools.CnnStrSql is not empty, otherwise OLE DB over Tools.CnnStr.
 * Both paths use two static connections. Each is opened only when it is found Closed and is closed
 * again in finally, so no call leaves a connection open for the next one. Writes bind entity
 * strings through AddParameters, while reads either fill a DataTable or map each reader row to a
 * C1CompanyBank through the matching Details method. The command-based methods catch failures,
 * show them in an XtraMessageBox and report them as false or null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using AccountingProject.Entity;
using DevExpress.XtraEditors;

namespace AccountingProject.Facade
{
    public class C1CompanyBank_Provider
    {
        /// <summary>
        /// Built once from Tools.CnnStr when the type is first used; a later change to that string
        /// does not reach this object, and every OLE DB method in the class goes through it.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);

        private static void AddParameters(DbCommand cmd, params string[] values)
        {
            for (int k = 0; k < values.Length; k++)
            {
                DbParameter p = cmd.CreateParameter();
                p.ParameterName = "@p" + k;
                p.Value = values[k] ?? "";
                cmd.Parameters.Add(p);
            }
        }

        /// <summary>
        /// Copies the current OLE DB row onto cmp, so Read must already have returned true. ID must
        /// convert to int, and a DBNull in any text column becomes an empty string through
        /// DBNull.ToString.
        /// </summary>
        public static void C1CompanyBankDetails(C1CompanyBank cmp, System.Data.OleDb.OleDbDataReader dr)
        {
            cmp.ID = Convert.ToInt32(dr["ID"]);
            cmp.CmpAccountNo = dr["CmpAccountNo"].ToString();
            cmp.CmpBankName = dr["CmpBankName"].ToString();
            cmp.CmpBranchCode = dr["CmpBranchCode"].ToString();
            cmp.CmpBranchName = dr["CmpBranchName"].ToString();
            cmp.CmpIban = dr["CmpIban"].ToString();
            cmp.IsDefBank = dr["IsDefBank"].ToString();
        }
        /// <summary>
        /// Same mapping as C1CompanyBankDetails but for a SqlDataReader; the two column lists have
        /// to change together when the table does.
        /// </summary>
        public static void C1CompanyBankDetailsSql(C1CompanyBank cmp, System.Data.SqlClient.SqlDataReader dr)
        {
            cmp.ID = Convert.ToInt32(dr["ID"]);
            cmp.CmpAccountNo = dr["CmpAccountNo"].ToString();
            cmp.CmpBankName = dr["CmpBankName"].ToString();
            cmp.CmpBranchCode = dr["CmpBranchCode"].ToString();
            cmp.CmpBranchName = dr["CmpBranchName"].ToString();
            cmp.CmpIban = dr["CmpIban"].ToString();
            cmp.IsDefBank = dr["IsDefBank"].ToString();
        }

        /// <summary>
        /// The statement does not write ID, and cmp.ID is not set afterwards. Returns true only
        /// when ExecuteNonQuery finishes without throwing.
        /// </summary>
        public static bool InsertC1CompanyBank(C1CompanyBank cmp)
        {
            bool isSuccess = false;
            // A non-empty SQL Server string takes this branch; the OLE DB branch below runs only
            // when CnnStrSql equals "".
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("insert into C1CompanyBank(CmpAccountNo,CmpBankName,CmpBranchCode,CmpBranchName,CmpIban,IsDefBank) values(@p0,@p1,@p2,@p3,@p4,@p5)", cnnSql);
                AddParameters(cmd, cmp.CmpAccountNo, cmp.CmpBankName, cmp.CmpBranchCode, cmp.CmpBranchName, cmp.CmpIban, cmp.IsDefBank);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    isSuccess = true;
                }
                catch (Exception ex)
                {
                    isSuccess = false;
                    XtraMessageBox.Show("C1CompanyBank_Provider - InsertC1CompanyBank Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                // The six ? markers are filled by position from the parameters added on the next
                // line, in the same order as the column list.
                OleDbCommand cmd = new OleDbCommand("insert into C1CompanyBank(CmpAccountNo,CmpBankName,CmpBranchCode,CmpBranchName,CmpIban,IsDefBank) values(?,?,?,?,?,?)", cnn);
                AddParameters(cmd, cmp.CmpAccountNo, cmp.CmpBankName, cmp.CmpBranchCode, cmp.CmpBranchName, cmp.CmpIban, cmp.IsDefBank);
                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    cmd.ExecuteNonQuery();
                    isSuccess = true;
                }
                catch (Exception ex)
                {
                    isSuccess = false;
                    XtraMessageBox.Show("C1CompanyBank_Provider - InsertC1CompanyBank Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            
            return isSuccess;
        }

        /// <summary>
        /// Overwrites the six data columns of the row whose ID equals cmp.ID, with the integer ID
        /// written into the SQL text. The affected-row count is not checked, so an ID with no
        /// matching row still returns true.
        /// </summary>
        public static bool UpdateC1CompanyBank(C1CompanyBank cmp)
        {
            bool isSuccess = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("update C1CompanyBank set CmpAccountNo=@p0,CmpBankName=@p1,CmpBranchCode=@p2,CmpBranchName=@p3,CmpIban=@p4,IsDefBank=@p5 where ID=" + cmp.ID + "", cnnSql);
                AddParameters(cmd, cmp.CmpAccountNo, cmp.CmpBankName, cmp.CmpBranchCode, cmp.CmpBranchName, cmp.CmpIban, cmp.IsDefBank);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    isSuccess = true;
                }
                catch (Exception ex)
                {
                    isSuccess = false;
                    XtraMessageBox.Show("C1CompanyBank_Provider - UpdateC1CompanyBank Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd = new OleDbCommand("update C1CompanyBank set CmpAccountNo=?,CmpBankName=?,CmpBranchCode=?,CmpBranchName=?,CmpIban=?,IsDefBank=? where ID=" + cmp.ID + "", cnn);
                AddParameters(cmd, cmp.CmpAccountNo, cmp.CmpBankName, cmp.CmpBranchCode, cmp.CmpBranchName, cmp.CmpIban, cmp.IsDefBank);
                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    cmd.ExecuteNonQuery();
                    isSuccess = true;
                }
                catch (Exception ex)
                {
                    isSuccess = false;
                    XtraMessageBox.Show("C1CompanyBank_Provider - UpdateC1CompanyBank Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Removes the row with the given ID; true means the command ran, not that a row existed.
        /// </summary>
        public static bool DeleteC1CompanyBank(int id)
        {
            bool isSuccess = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("delete from C1CompanyBank  where ID=" + id + "", cnnSql);

                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    isSuccess = true;
                }
                catch (Exception ex)
                {
                    isSuccess = false;
                    XtraMessageBox.Show("C1CompanyBank_Provider - DeleteC1CompanyBank Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand("delete from C1CompanyBank  where ID=" + id + "", cnn);

                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    cmd.ExecuteNonQuery();
                    isSuccess = true;
                }
                catch (Exception ex)
                {
                    isSuccess = false;
                    XtraMessageBox.Show("C1CompanyBank_Provider - DeleteC1CompanyBank Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            
            return isSuccess;
        }

        /// <summary>
        /// Returns all bank rows as a DataTable. There is no try/catch, so a connection or query
        /// failure reaches the caller as an exception rather than a message box. Fill opens and
        /// closes the connection itself when the connection starts out closed.
        /// </summary>
        public static DataTable GetAllC1CompanyBank()
        {
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                System.Data.SqlClient.SqlCommand comm = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1CompanyBank");
                System.Data.SqlClient.SqlDataAdapter adap = new System.Data.SqlClient.SqlDataAdapter(comm);

                adap.Fill(dt);
            }
            else
            {
                System.Data.OleDb.OleDbCommand comm;

                // A connection string containing Data.mdb gets a plain SELECT, and any other OLE
                // DB source runs the command Tools.GiveCommand builds for sp_GetAllC1CompanyBank.
                if (!Tools.CnnStr.Contains("Data.mdb"))
                    comm = Tools.GiveCommand(cnn, "sp_GetAllC1CompanyBank");
                else
                    comm = new System.Data.OleDb.OleDbCommand("Select * from C1CompanyBank", cnn);


                System.Data.OleDb.OleDbDataAdapter adap = new System.Data.OleDb.OleDbDataAdapter(comm);

                adap.Fill(dt);
            }
            

            return dt;
        }

        /// <summary>
        /// Maps every row to a new C1CompanyBank. An empty table gives an empty list, but any error
        /// gives null after the message box, so callers must check for null as well as Count.
        /// </summary>
        public static List<C1CompanyBank> GetAllC1CompanyBankList()
        {
            List<C1CompanyBank> list = new List<C1CompanyBank>();

            if (Tools.CnnStrSql != "")
            {
                SqlCommand comm = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1CompanyBank");
                SqlDataReader dr = null;
                C1CompanyBank cmp = null;

                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    dr = comm.ExecuteReader();

                    while (dr.Read())
                    {
                        // A new object for each row keeps the list entries independent of one
                        // another.
                        cmp = new C1CompanyBank();
                        C1CompanyBankDetailsSql(cmp, dr);
                        list.Add(cmp);
                    }
                }
                catch (Exception ex)
                {
                    list = null;
                    XtraMessageBox.Show("C1CompanyBank_Provider - GetAllC1CompanyBankList Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                System.Data.OleDb.OleDbCommand comm;

                if (!Tools.CnnStr.Contains("Data.mdb"))
                    comm = Tools.GiveCommand(cnn, "sp_GetAllC1CompanyBank");
                else
                    comm = new System.Data.OleDb.OleDbCommand("Select * from C1CompanyBank ", cnn);


                System.Data.OleDb.OleDbDataReader dr = null;
                C1CompanyBank cmp = null;

                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    dr = comm.ExecuteReader();

                    while (dr.Read())
                    {
                        cmp = new C1CompanyBank();
                        C1CompanyBankDetails(cmp, dr);
                        list.Add(cmp);
                    }
                }
                catch (Exception ex)
                {
                    list = null;
                    XtraMessageBox.Show("C1CompanyBank_Provider - GetAllC1CompanyBankList Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return list;
        }
        /// <summary>
        /// Returns a DataTable of bank names for lookups. In the Data.mdb case it holds only the ID
        /// and CmpBankName columns, while the stored-procedure path returns whatever the database
        /// procedure selects. Like GetAllC1CompanyBank, it lets exceptions propagate.
        /// </summary>
        public static DataTable GetAllC1CompanyBankCmpBankName()
        {
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                System.Data.SqlClient.SqlCommand comm = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1CompanyBankCmpBankName");
                System.Data.SqlClient.SqlDataAdapter adap = new System.Data.SqlClient.SqlDataAdapter(comm);

                adap.Fill(dt);
            }
            else
            {
                System.Data.OleDb.OleDbCommand comm;

                if (!Tools.CnnStr.Contains("Data.mdb"))
                    comm = Tools.GiveCommand(cnn, "sp_GetAllC1CompanyBankCmpBankName");
                else
                    comm = new System.Data.OleDb.OleDbCommand("Select ID,CmpBankName from C1CompanyBank", cnn);


                System.Data.OleDb.OleDbDataAdapter adap = new System.Data.OleDb.OleDbDataAdapter(comm);

                adap.Fill(dt);
            }
            return dt;
        }

        /// <summary>
        /// Returns the row with the given ID, or null both when no row matches and when an error
        /// occurs. If several rows came back, each pass of the loop would replace cmp and only the
        /// last would be returned.
        /// </summary>
        public static C1CompanyBank GetC1CompanyBankByID(int id)
        {
            C1CompanyBank cmp = null;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand comm = Tools.GiveCommandSql(cnnSql, "sp_GetC1CompanyBankByID");
                comm.Parameters.AddWithValue("@id", id);
                SqlDataReader dr = null;

                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    dr = comm.ExecuteReader();

                    while (dr.Read())
                    {
                        cmp = new C1CompanyBank();
                        C1CompanyBankDetailsSql(cmp, dr);
                    }
                }
                catch (Exception ex)
                {
                    cmp = null;
                    XtraMessageBox.Show("C1CompanyBank_Provider - GetC1CompanyBankByID Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                System.Data.OleDb.OleDbCommand comm;

                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    comm = Tools.GiveCommand(cnn, "sp_GetC1CompanyBankByID");
                    // AddWithValue binds the id under the name @id; this parameter exists only on
                    // the stored-procedure path.
                    comm.Parameters.AddWithValue("@id", id);
                }
                else
                    comm = new System.Data.OleDb.OleDbCommand("Select * from C1CompanyBank where ID=" + id, cnn);

                System.Data.OleDb.OleDbDataReader dr = null;

                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    dr = comm.ExecuteReader();

                    while (dr.Read())
                    {
                        cmp = new C1CompanyBank();
                        C1CompanyBankDetails(cmp, dr);
                    }
                }
                catch (Exception ex)
                {
                    cmp = null;
                    XtraMessageBox.Show("C1CompanyBank_Provider - GetC1CompanyBankByID Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return cmp;
        }
    }
}
