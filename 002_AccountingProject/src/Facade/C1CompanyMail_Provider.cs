/*
 * Reads and writes the mail settings (SMTP host, SSL flag, header, address, password) kept in
 * table C1CompanyMail, on SQL Server or an OLE DB source. Every public method checks
 * Tools.CnnStrSql: a non-empty value routes the call through the shared SqlConnection, and
 * otherwise it goes through the shared OleDbConnection, where whether the connection string
 * contains "Data.mdb" picks the SQL text or a stored procedure. InsertC1CompanyMail creates a
 * blank row, UpdateC1CompanyMail writes values into a row chosen by ID, and GetC1CompanyMail reads
 * rows back through the two reader mappers. Command errors are shown in a DevExpress message box
 * and returned as false or null.
 */
using System;
using System.Linq;
using System.Data.OleDb;
using AccountingProject.Entity;
using DevExpress.Xpf.Core;

namespace AccountingProject.Facade
{
    public class C1CompanyMail_Provider
    {
        /// <summary>
        /// Both connections are static and shared by every method here, created once from
        /// Tools.CnnStr and Tools.CnnStrSql when the class is first used. Each method opens one
        /// only if it is Closed and closes it in finally, so both are left closed between calls.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        public static System.Data.SqlClient.SqlConnection cnnSql = new System.Data.SqlClient.SqlConnection(Tools.CnnStrSql);

        /// <summary>
        /// Copies one OleDb reader row into cmail. Text columns holding DBNull become empty strings
        /// through ToString, while a NULL ID or Mail_EnableSsl makes the Convert call throw, which
        /// GetC1CompanyMail catches and turns into a null result.
        /// </summary>
        private static void C1CompanyMailDetails(C1CompanyMail cmail, OleDbDataReader dr)
        {
            cmail.ID = Convert.ToInt32(dr["ID"]);
            cmail.Mail_SmtpClient = dr["Mail_SmtpClient"].ToString();
            cmail.Mail_EnableSsl = Convert.ToBoolean(dr["Mail_EnableSsl"]);
            cmail.Mail_Header = dr["Mail_Header"].ToString();
            cmail.Mail_Adress = dr["Mail_Adress"].ToString();
            cmail.Pwd = dr["Pwd"].ToString();
        }

        /// <summary>
        /// SqlDataReader twin of C1CompanyMailDetails; both mappings have to stay field-for-field
        /// identical so either back end yields the same object.
        /// </summary>
        private static void C1CompanyMailDetailsSql(C1CompanyMail cmail, System.Data.SqlClient.SqlDataReader dr)
        {
            cmail.ID = Convert.ToInt32(dr["ID"]);
            cmail.Mail_SmtpClient = dr["Mail_SmtpClient"].ToString();
            cmail.Mail_EnableSsl = Convert.ToBoolean(dr["Mail_EnableSsl"]);
            cmail.Mail_Header = dr["Mail_Header"].ToString();
            cmail.Mail_Adress = dr["Mail_Adress"].ToString();
            cmail.Pwd = dr["Pwd"].ToString();
        }

        /// <summary>
        /// Adds a blank settings row with empty strings and the SSL flag off. Returns true if the
        /// command ran, and false after showing the error.
        /// </summary>
        public static bool InsertC1CompanyMail(C1CompanyMail cmail)
        {
            bool popup = false;

            if (Tools.CnnStrSql != "")
            {
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("insert into C1CompanyMail(Mail_SmtpClient,Mail_EnableSsl,Mail_Header,Mail_Adress,Pwd) values('',0,'','','')", cnnSql);
                try
                {
                    if (cnnSql.State == System.Data.ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    cmd.ExecuteNonQuery();
                    popup = true;
                }
                catch (Exception ex)
                {
                    popup = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1CompanyMail_Provider - InsertC1CompanyMail Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;
                // The SSL literal differs by source: a connection string containing Data.mdb gets
                // false, and any other OLE DB source gets 0.
                if (!Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = new OleDbCommand("insert into C1CompanyMail(Mail_SmtpClient,Mail_EnableSsl,Mail_Header,Mail_Adress,Pwd) values('',0,'','','')", cnn);
                }
                else
                {
                    cmd = new OleDbCommand("insert into C1CompanyMail(Mail_SmtpClient,Mail_EnableSsl,Mail_Header,Mail_Adress,Pwd) values('',false,'','','')", cnn);
                }

                try
                {
                    if (cnn.State == System.Data.ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    cmd.ExecuteNonQuery();
                    popup = true;
                }
                catch (Exception ex)
                {
                    popup = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1CompanyMail_Provider - InsertC1CompanyMail Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return popup;
        }

        /// <summary>
        /// Writes all fields of cmail to the row whose ID equals cmail.ID. An ID that matches no
        /// row affects nothing and still returns true, because only an exception sets false.
        /// </summary>
        public static bool UpdateC1CompanyMail(C1CompanyMail cmail)
        {
            bool popup = false;

            if (Tools.CnnStrSql != "")
            {
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("update C1CompanyMail set Mail_SmtpClient=@smtp,Mail_EnableSsl=@ssl,Mail_Header=@header,Mail_Adress=@adress,Pwd=@pwd where ID=@id", cnnSql);
                // Null strings are sent as empty strings because SqlClient treats a parameter
                // whose Value is null as not supplied.
                cmd.Parameters.AddWithValue("@smtp", cmail.Mail_SmtpClient ?? "");
                cmd.Parameters.AddWithValue("@ssl", cmail.Mail_EnableSsl);
                cmd.Parameters.AddWithValue("@header", cmail.Mail_Header ?? "");
                cmd.Parameters.AddWithValue("@adress", cmail.Mail_Adress ?? "");
                cmd.Parameters.AddWithValue("@pwd", cmail.Pwd ?? "");
                cmd.Parameters.AddWithValue("@id", cmail.ID);
                try
                {
                    if (cnnSql.State == System.Data.ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    cmd.ExecuteNonQuery();
                    popup = true;
                }
                catch (Exception ex)
                {
                    popup = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1CompanyMail_Provider - UpdateC1CompanyMail Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                // OLE DB ignores the @names and binds the ? marks by position, so the parameters
                // below must keep the order SMTP, SSL, header, address, password, ID.
                OleDbCommand cmd = new OleDbCommand("update C1CompanyMail set Mail_SmtpClient=?,Mail_EnableSsl=?,Mail_Header=?,Mail_Adress=?,Pwd=? where ID=?", cnn);
                cmd.Parameters.AddWithValue("@smtp", cmail.Mail_SmtpClient ?? "");
                cmd.Parameters.AddWithValue("@ssl", cmail.Mail_EnableSsl);
                cmd.Parameters.AddWithValue("@header", cmail.Mail_Header ?? "");
                cmd.Parameters.AddWithValue("@adress", cmail.Mail_Adress ?? "");
                cmd.Parameters.AddWithValue("@pwd", cmail.Pwd ?? "");
                cmd.Parameters.AddWithValue("@id", cmail.ID);

                try
                {
                    if (cnn.State == System.Data.ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    cmd.ExecuteNonQuery();
                    popup = true;
                }
                catch (Exception ex)
                {
                    popup = false;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1CompanyMail_Provider - UpdateC1CompanyMail Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return popup;
        }

        /// <summary>
        /// Returns the settings row as a C1CompanyMail, or null when the table is empty or the read
        /// fails. SQL Server and OLE DB sources whose connection string lacks Data.mdb run
        /// sp_GetC1CompanyMail; a Data.mdb source selects all rows directly.
        /// </summary>
        public static C1CompanyMail GetC1CompanyMail()
        {
            C1CompanyMail cmail = null;

            if (Tools.CnnStrSql != "")
            {
                System.Data.SqlClient.SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1CompanyMail");
                System.Data.SqlClient.SqlDataReader dr = null;

                try
                {
                    if (cnnSql.State == System.Data.ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    dr = cmd.ExecuteReader();
                    // Each row read replaces cmail, so with several rows the last one read is
                    // returned; for example, rows with ID 1 and 3 returned in that order yield ID
                    // 3.
                    while (dr.Read())
                    {
                        cmail = new C1CompanyMail();
                        C1CompanyMailDetailsSql(cmail, dr);
                    }
                }
                catch (Exception ex)
                {
                    cmail = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1CompanyMail_Provider - GetC1CompanyMail Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;
                if (Tools.CnnStr.Contains("Data.mdb"))
                {
                    cmd = new OleDbCommand("select * from C1CompanyMail", cnn);
                }
                else
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1CompanyMail");
                }

                OleDbDataReader dr = null;
                try
                {
                    if (cnn.State == System.Data.ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        cmail = new C1CompanyMail();
                        C1CompanyMailDetails(cmail, dr);
                    }
                }
                catch (Exception ex)
                {
                    cmail = null;
                    DevExpress.XtraEditors.XtraMessageBox.Show("C1CompanyMail_Provider - GetC1CompanyMail Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return cmail;
        }
    }
}
