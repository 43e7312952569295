/*
 * Stores the company's details in the C1CompanyDetails table, using SQL Server when
 * Tools.CnnStrSql is not empty and OLE DB over Tools.CnnStr otherwise. InsertC1CompanyDetails
 * creates a row whose text columns all hold one space, GetC1CompanyDetails reads rows back into a
 * C1CompanyDetails, and UpdateC1CompanyDetails writes every field of one by ID. The class keeps
 * its own pair of static connections, separate from other provider classes. Each connection is
 * opened on demand and closed in finally, and errors show an XtraMessageBox and come back as false
 * or null.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using AccountingProject.Entity;
using DevExpress.XtraEditors;

namespace AccountingProject.Facade
{
    public class C1CompanyDetails_Provider
    {
        /// <summary>
        /// Created once from Tools.CnnStr when this class is first used, and a separate object from
        /// the same-named field in other provider classes.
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
        /// Copies all 19 columns of the current OLE DB row onto cmp. CmpRecDate and CmpImg are kept
        /// as strings whatever their column type, a DBNull becomes an empty string, and ID must
        /// convert to int.
        /// </summary>
        public static void C1CompanyDetailsDetails(C1CompanyDetails cmp, System.Data.OleDb.OleDbDataReader dr)
        {
            cmp.ID = Convert.ToInt32(dr["ID"]);
            cmp.CmpAccountNo = dr["CmpAccountNo"].ToString();
            cmp.CmpAdress = dr["CmpAdress"].ToString();
            cmp.CmpBankName = dr["CmpBankName"].ToString();
            cmp.CmpBranchCode = dr["CmpBranchCode"].ToString();
            cmp.CmpBranchName = dr["CmpBranchName"].ToString();
            cmp.CmpFax = dr["CmpFax"].ToString();
            cmp.CmpIban = dr["CmpIban"].ToString();
            cmp.CmpMail = dr["CmpMail"].ToString();
            cmp.CmpName = dr["CmpName"].ToString();
            cmp.CmpPrintTitle = dr["CmpPrintTitle"].ToString();
            cmp.CmpRecDate = dr["CmpRecDate"].ToString();
            cmp.CmpTaxNo = dr["CmpTaxNo"].ToString();
            cmp.CmpTaxOffice = dr["CmpTaxOffice"].ToString();
            cmp.CmpTel1 = dr["CmpTel1"].ToString();
            cmp.CmpTel2 = dr["CmpTel2"].ToString();
            cmp.CmpTitle = dr["CmpTitle"].ToString();
            cmp.CmpWebSite = dr["CmpWebSite"].ToString();
            cmp.CmpImg = dr["CmpImg"].ToString();
        }
        /// <summary>
        /// SqlDataReader version of the mapper above; both must read the same columns.
        /// </summary>
        public static void C1CompanyDetailsDetailsSql(C1CompanyDetails cmp, System.Data.SqlClient.SqlDataReader dr)
        {
            cmp.ID = Convert.ToInt32(dr["ID"]);
            cmp.CmpAccountNo = dr["CmpAccountNo"].ToString();
            cmp.CmpAdress = dr["CmpAdress"].ToString();
            cmp.CmpBankName = dr["CmpBankName"].ToString();
            cmp.CmpBranchCode = dr["CmpBranchCode"].ToString();
            cmp.CmpBranchName = dr["CmpBranchName"].ToString();
            cmp.CmpFax = dr["CmpFax"].ToString();
            cmp.CmpIban = dr["CmpIban"].ToString();
            cmp.CmpMail = dr["CmpMail"].ToString();
            cmp.CmpName = dr["CmpName"].ToString();
            cmp.CmpPrintTitle = dr["CmpPrintTitle"].ToString();
            cmp.CmpRecDate = dr["CmpRecDate"].ToString();
            cmp.CmpTaxNo = dr["CmpTaxNo"].ToString();
            cmp.CmpTaxOffice = dr["CmpTaxOffice"].ToString();
            cmp.CmpTel1 = dr["CmpTel1"].ToString();
            cmp.CmpTel2 = dr["CmpTel2"].ToString();
            cmp.CmpTitle = dr["CmpTitle"].ToString();
            cmp.CmpWebSite = dr["CmpWebSite"].ToString();
            cmp.CmpImg = dr["CmpImg"].ToString();
        }

        /// <summary>
        /// Takes no input and inserts one row with a single space in each of its 18 columns. The
        /// values are literal text, so no parameters are bound, and every call adds another row.
        /// </summary>
        public static bool InsertC1CompanyDetails()
        {
            bool isSuccess = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("insert into C1CompanyDetails(CmpAccountNo,CmpAdress,CmpBankName,CmpBranchCode,CmpBranchName,CmpFax,CmpIban,CmpMail,CmpName,CmpRecDate,CmpTaxNo,CmpTaxOffice,CmpTel1,CmpTel2,CmpTitle,CmpWebSite,CmpPrintTitle,CmpImg) values(' ',' ',' ',' ',' ',' ',' ',' ',' ',' ',' ',' ',' ',' ',' ',' ',' ',' ')", cnnSql);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    isSuccess = true;
                }
                catch (Exception ex)
                {
                    isSuccess = false;
                    XtraMessageBox.Show("C1CompanyDetails_Provider - InsertC1CompanyDetails Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd = new OleDbCommand("insert into C1CompanyDetails(CmpAccountNo,CmpAdress,CmpBankName,CmpBranchCode,CmpBranchName,CmpFax,CmpIban,CmpMail,CmpName,CmpRecDate,CmpTaxNo,CmpTaxOffice,CmpTel1,CmpTel2,CmpTitle,CmpWebSite,CmpPrintTitle,CmpImg) values(' ',' ',' ',' ',' ',' ',' ',' ',' ',' ',' ',' ',' ',' ',' ',' ',' ',' ')", cnn);
                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    cmd.ExecuteNonQuery();
                    isSuccess = true;
                }
                catch (Exception ex)
                {
                    isSuccess = false;
                    XtraMessageBox.Show("C1CompanyDetails_Provider - InsertC1CompanyDetails Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            
            return isSuccess;
        }

        /// <summary>
        /// Writes all 18 fields of cmp to the row whose ID matches, returning true even when no row
        /// has that ID. The AddParameters arguments follow the SET clause order, which differs from
        /// the mapper order: here CmpRecDate comes right after CmpName, and CmpPrintTitle after
        /// CmpWebSite.
        /// </summary>
        public static bool UpdateC1CompanyDetails(C1CompanyDetails cmp)
        {
            bool isSuccess = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("update C1CompanyDetails set CmpAccountNo=@p0,CmpAdress=@p1,CmpBankName=@p2,CmpBranchCode=@p3,CmpBranchName=@p4,CmpFax=@p5,CmpIban=@p6,CmpMail=@p7,CmpName=@p8,CmpRecDate=@p9,CmpTaxNo=@p10,CmpTaxOffice=@p11,CmpTel1=@p12,CmpTel2=@p13,CmpTitle=@p14,CmpWebSite=@p15,CmpPrintTitle=@p16,CmpImg=@p17 where ID=" + cmp.ID + "", cnnSql);
                AddParameters(cmd, cmp.CmpAccountNo, cmp.CmpAdress, cmp.CmpBankName, cmp.CmpBranchCode, cmp.CmpBranchName, cmp.CmpFax, cmp.CmpIban, cmp.CmpMail, cmp.CmpName, cmp.CmpRecDate, cmp.CmpTaxNo, cmp.CmpTaxOffice, cmp.CmpTel1, cmp.CmpTel2, cmp.CmpTitle, cmp.CmpWebSite, cmp.CmpPrintTitle, cmp.CmpImg);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    isSuccess = true;
                }
                catch (Exception ex)
                {
                    isSuccess = false;
                    XtraMessageBox.Show("C1CompanyDetails_Provider - UpdateC1CompanyDetails Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd = new OleDbCommand("update C1CompanyDetails set CmpAccountNo=?,CmpAdress=?,CmpBankName=?,CmpBranchCode=?,CmpBranchName=?,CmpFax=?,CmpIban=?,CmpMail=?,CmpName=?,CmpRecDate=?,CmpTaxNo=?,CmpTaxOffice=?,CmpTel1=?,CmpTel2=?,CmpTitle=?,CmpWebSite=?,CmpPrintTitle=?,CmpImg=? where ID=" + cmp.ID + "", cnn);
                AddParameters(cmd, cmp.CmpAccountNo, cmp.CmpAdress, cmp.CmpBankName, cmp.CmpBranchCode, cmp.CmpBranchName, cmp.CmpFax, cmp.CmpIban, cmp.CmpMail, cmp.CmpName, cmp.CmpRecDate, cmp.CmpTaxNo, cmp.CmpTaxOffice, cmp.CmpTel1, cmp.CmpTel2, cmp.CmpTitle, cmp.CmpWebSite, cmp.CmpPrintTitle, cmp.CmpImg);
                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    cmd.ExecuteNonQuery();
                    isSuccess = true;
                }
                catch (Exception ex)
                {
                    isSuccess = false;
                    XtraMessageBox.Show("C1CompanyDetails_Provider - UpdateC1CompanyDetails Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Returns a C1CompanyDetails built from the last row read, or null when the table is empty
        /// or an error occurs.
        /// </summary>
        public static C1CompanyDetails GetC1CompanyDetails()
        {
            C1CompanyDetails cmp = null;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand comm = Tools.GiveCommandSql(cnnSql, "sp_GetC1CompanyDetails");
                SqlDataReader dr = null;

                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    dr = comm.ExecuteReader();

                    // Each Read replaces cmp, so when several rows exist only the last one is
                    // returned.
                    while (dr.Read())
                    {
                        cmp = new C1CompanyDetails();
                        C1CompanyDetailsDetailsSql(cmp, dr);
                    }
                }
                catch (Exception ex)
                {
                    cmp = null;
                    XtraMessageBox.Show("C1CompanyDetails_Provider - GetC1CompanyDetails Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                System.Data.OleDb.OleDbCommand comm;

                // Data.mdb sources run a plain SELECT of every row, and other OLE DB sources use
                // the command built for sp_GetC1CompanyDetails.
                if (!Tools.CnnStr.Contains("Data.mdb"))
                    comm = Tools.GiveCommand(cnn, "sp_GetC1CompanyDetails");
                else
                    comm = new System.Data.OleDb.OleDbCommand("Select * from C1CompanyDetails", cnn);

                System.Data.OleDb.OleDbDataReader dr = null;

                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    dr = comm.ExecuteReader();

                    while (dr.Read())
                    {
                        cmp = new C1CompanyDetails();
                        C1CompanyDetailsDetails(cmp, dr);
                    }
                }
                catch (Exception ex)
                {
                    cmp = null;
                    XtraMessageBox.Show("C1CompanyDetails_Provider - GetC1CompanyDetails Error:\n" + ex.Message);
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
