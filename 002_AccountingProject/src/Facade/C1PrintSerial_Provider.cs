/*
 * Stores and reads one print counter, the PrintNo column of the C1PrintSerial table, over
 * SqlClient when Tools.CnnStrSql holds text and OleDb otherwise. It uses shared static connections
 * that are opened on demand and closed in finally blocks. The class has no access modifier, so it
 * is internal to its assembly.
 */
using System;
using System.Linq;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data;
using AccountingProject.Entity;
using DevExpress.XtraEditors;
using System.Windows;

namespace AccountingProject.Facade
{
    class C1PrintSerial_Provider
    {
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);

        /// <summary>
        /// Writes p_no into PrintNo. There is no return value, so a failure shows only in the
        /// message box.
        /// </summary>
        public static void UpdateC1PrintSerial(int p_no)
        {
            if (Tools.CnnStrSql != "")
            {
                // There is no WHERE clause, so every row gets the same value; p_no 42 gives
                // "Update C1PrintSerial set PrintNo=42".
                SqlCommand cmd = new SqlCommand("Update C1PrintSerial set PrintNo=" + p_no, cnnSql);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show("C1PrintSerial_Provider - UpdateC1PrintSerial Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd = new OleDbCommand("Update C1PrintSerial set PrintNo=" + p_no, cnn);
                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show("C1PrintSerial_Provider - UpdateC1PrintSerial Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
        }

        /// <summary>
        /// Returns PrintNo from the last row read. An empty table or any failure, including a
        /// DBNull PrintNo, gives 0 with no message, so it cannot be told apart from a stored 0.
        /// </summary>
        public static int GetC1PrintSerial()
        {
            int rec = 0;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("Select * from C1PrintSerial", cnnSql);
                SqlDataReader dr = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        rec = Convert.ToInt32(dr["PrintNo"]);
                    }
                }
                catch (Exception)
                {
                    rec = 0;
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd = new OleDbCommand("Select * from C1PrintSerial", cnn);
                OleDbDataReader dr = null;
                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        rec = Convert.ToInt32(dr["PrintNo"]);
                    }
                }
                catch (Exception)
                {
                    rec = 0;
                }
                finally
                {
                    cnn.Close();
                }
            }

            return rec;
        }
    }
}
