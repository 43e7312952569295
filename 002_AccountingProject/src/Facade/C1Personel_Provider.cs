/*
 * Keeps the C1Personel table (ID, PrsName, PrsDetail) through SqlClient when Tools.CnnStrSql holds
 * text and through OleDb otherwise. It shares one static connection per back end across all
 * methods; each method opens it if closed and closes it in a finally block. Insert, update and
 * delete return true when their command ran without an exception. The by-ID lookup builds a
 * C1Personel from a reader row through the public detail helpers. AllC1Personel returns the whole
 * table, and C1ControlPrsName turns a name into an ID, or 0.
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
    public class C1Personel_Provider
    {
        /// <summary>
        /// These are static and shared by every method. Each connection string is read from Tools
        /// once, when the class is first used.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);

        /// <summary>
        /// Being public, this mapping can be called with any reader that is positioned on a row
        /// with these three columns. A DBNull ID makes Convert.ToInt32 throw, while DBNull text
        /// columns become empty strings through ToString.
        /// </summary>
        public static void C1PersonelDetails(C1Personel prs, OleDbDataReader dr)
        {
            prs.ID = Convert.ToInt32(dr["ID"]);
            prs.PrsName = dr["PrsName"].ToString();
            prs.PrsDetail =  dr["PrsDetail"].ToString();
        }

        /// <summary>
        /// This is the SqlClient twin of C1PersonelDetails; a column change must be made in both.
        /// </summary>
        public static void C1PersonelDetailsSql(C1Personel prs, SqlDataReader dr)
        {
            prs.ID = Convert.ToInt32(dr["ID"]);
            prs.PrsName = dr["PrsName"].ToString();
            prs.PrsDetail = dr["PrsDetail"].ToString();
        }

        public static bool InsertC1Personel(C1Personel prs)
        {
            bool flag = false;
            // Any non-empty SQL Server connection string routes the call to SqlClient; only an
            // empty one falls through to OleDb.
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("insert into C1Personel(PrsName,PrsDetail) values(@PrsName,@PrsDetail)", cnnSql);
                // Null name or detail is stored as an empty string, not NULL.
                cmd.Parameters.AddWithValue("@PrsName", prs.PrsName ?? "");
                cmd.Parameters.AddWithValue("@PrsDetail", prs.PrsDetail ?? "");
                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    flag = true;
                }
                catch (Exception ex)
                {
                    flag = false;
                    XtraMessageBox.Show("C1Personel_Provider - InsertC1Personel Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                // OleDb binds by position, so PrsName must be added before PrsDetail to match the
                // order of the ?s.
                OleDbCommand cmd = new OleDbCommand("insert into C1Personel(PrsName,PrsDetail) values(?,?)", cnn);
                cmd.Parameters.AddWithValue("?", prs.PrsName ?? "");
                cmd.Parameters.AddWithValue("?", prs.PrsDetail ?? "");
                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    cmd.ExecuteNonQuery();
                    flag = true;
                }
                catch (Exception ex)
                {
                    flag = false;
                    XtraMessageBox.Show("C1Personel_Provider - InsertC1Personel Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return flag;
        }

        /// <summary>
        /// The row to change is picked by prs.ID, which is written into the text. For example, ID
        /// 12 ends the statement with "where ID=12". An ID that matches no row changes nothing but
        /// still returns true.
        /// </summary>
        public static bool UpdateC1Personel(C1Personel prs)
        {
            bool flag = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("update C1Personel set PrsName=@PrsName,PrsDetail=@PrsDetail where ID=" + prs.ID, cnnSql);
                cmd.Parameters.AddWithValue("@PrsName", prs.PrsName ?? "");
                cmd.Parameters.AddWithValue("@PrsDetail", prs.PrsDetail ?? "");
                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    flag = true;
                }
                catch (Exception ex)
                {
                    flag = false;
                    XtraMessageBox.Show("C1Personel_Provider - UpdateC1Personel Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                // The two ?s in the SET part take PrsName and then PrsDetail by position. ID is
                // already in the text, so there is no third parameter.
                OleDbCommand cmd = new OleDbCommand("update C1Personel set PrsName=?,PrsDetail=? where ID=" + prs.ID, cnn);
                cmd.Parameters.AddWithValue("?", prs.PrsName ?? "");
                cmd.Parameters.AddWithValue("?", prs.PrsDetail ?? "");
                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    cmd.ExecuteNonQuery();
                    flag = true;
                }
                catch (Exception ex)
                {
                    flag = false;
                    XtraMessageBox.Show("C1Personel_Provider - UpdateC1Personel Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return flag;
        }

        /// <summary>
        /// Returns true whenever the delete runs without an exception, even if no row had that ID.
        /// </summary>
        public static bool DeleteC1Personel(int recid)
        {
            bool flag = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("delete from C1Personel  where ID=" + recid, cnnSql);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    cmd.ExecuteNonQuery();
                    flag = true;
                }
                catch (Exception ex)
                {
                    flag = false;
                    XtraMessageBox.Show("C1Personel_Provider - DeleteC1Personel Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd = new OleDbCommand("delete from C1Personel  where ID=" + recid, cnn);
                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    cmd.ExecuteNonQuery();
                    flag = true;
                }
                catch (Exception ex)
                {
                    flag = false;
                    XtraMessageBox.Show("C1Personel_Provider - DeleteC1Personel Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return flag;
        }

        /// <summary>
        /// Returns null when no row matches or the query fails. With more than one match, the last
        /// row read wins because prs is replaced on each pass.
        /// </summary>
        public static C1Personel GetC1PersonelByID(int recid)
        {
            C1Personel prs = null;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmdsql = new SqlCommand("Select * from C1Personel where ID=" + recid, cnnSql);
                SqlDataReader drsql = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    drsql = cmdsql.ExecuteReader();
                    while (drsql.Read())
                    {
                        prs = new C1Personel();
                        C1PersonelDetailsSql(prs, drsql);
                    }
                }
                catch (Exception ex)
                {
                    // Mapping may have thrown after prs was created, so it is reset rather than
                    // returned partly filled.
                    prs = null;
                    XtraMessageBox.Show("C1Personel_Provider - GetC1PersonelByID Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd = new OleDbCommand("Select * from C1Personel where ID=" + recid, cnn);
                OleDbDataReader dr = null;
                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        prs = new C1Personel();
                        C1PersonelDetails(prs, dr);
                    }
                }
                catch (Exception ex)
                {
                    prs = null;
                    XtraMessageBox.Show("C1Personel_Provider - GetC1PersonelByID Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }

            return prs;
        }

        /// <summary>
        /// No try/catch here, so errors reach the caller. Fill opens and closes the connection
        /// itself when it is closed, and the table gets every column that Select * yields.
        /// </summary>
        public static System.Data.DataTable AllC1Personel()
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmdsql = new SqlCommand("Select * from C1Personel", cnnSql);
                SqlDataAdapter adpsql = new SqlDataAdapter(cmdsql);
                adpsql.Fill(dt);
            }
            else
            {
                OleDbCommand cmd = new OleDbCommand("Select * from C1Personel", cnn);
                OleDbDataAdapter adp = new OleDbDataAdapter(cmd);
                adp.Fill(dt);
            }

            return dt;
        }

        /// <summary>
        /// Returns the ID of the row whose PrsName equals prsname. If several rows match, the last
        /// one read wins; for IDs 3 and 5 sharing a name, the result is 5. No match and any failure
        /// both give 0, and no message is shown.
        /// </summary>
        public static int C1ControlPrsName(string prsname)
        {
            int rec = 0;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = new SqlCommand("Select * from C1Personel where PrsName=@PrsName", cnnSql);
                cmd.Parameters.AddWithValue("@PrsName", prsname ?? "");
                SqlDataReader dr = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed) cnnSql.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        // A DBNull ID makes this throw, and the catch below turns that into 0.
                        rec = Convert.ToInt32(dr["ID"]);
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
                // The name is bound as the single positional parameter.
                OleDbCommand cmd = new OleDbCommand("Select * from C1Personel where PrsName=?", cnn);
                cmd.Parameters.AddWithValue("?", prsname ?? "");
                OleDbDataReader dr = null;
                try
                {
                    if (cnn.State == ConnectionState.Closed) cnn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        rec = Convert.ToInt32(dr["ID"]);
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
