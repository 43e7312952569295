/*
 * Reads, inserts and updates rows of C1StudentLicence through a single static OleDb connection
 * built from Tools.CnnStr; there is no SQL Server branch. Each method picks its command text by
 * whether the connection string contains "Data.mdb". That case gets plain SQL; any other case
 * prefixes writes with "set dateformat dmy" and reads through sp_GetAllC1StudentLicence. The
 * connection is opened only if closed and is closed in finally. Every failure is rethrown as a new
 * Exception holding just the original message. Insert and update bind the same eleven Area values
 * in the same order, and update adds ID last.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Windows;
using AccountingProject.Entity;
using AccountingProject.Data;

namespace AccountingProject.Facade
{
    public class C1StudentLicence_Provider
    {
        /// <summary>
        /// Shared by all three methods; its connection string is fixed when the class is
        /// initialized.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(AccountingProject.Data.Tools.CnnStr);

        /// <summary>
        /// Returns the licence row, or null when there is none. If several rows come back, the last
        /// one read is returned.
        /// </summary>
        public static AccountingProject.Entity.C1StudentLicence GetAllC1StudentLicence()
        {
            OleDbCommand cmd;
            if (!AccountingProject.Data.Tools.CnnStr.Contains("Data.mdb"))
            {
                cmd = Tools.GiveCommand(cnn, "sp_GetAllC1StudentLicence");
            }
            else
            {
                cmd = new OleDbCommand("Select * from C1StudentLicence", cnn);
            }

            OleDbDataReader oReader = null;
            AccountingProject.Entity.C1StudentLicence cols = null;

            try
            {
                if (cnn.State == ConnectionState.Closed) { cnn.Open(); }
                oReader = cmd.ExecuteReader();
                while (oReader.Read())
                {
                    cols = new AccountingProject.Entity.C1StudentLicence();
                    cols.Area1 = oReader["Area1"].ToString();
                    cols.Area2 = oReader["Area2"].ToString();
                    // Area3 is the only date column. Convert.ToDateTime throws on DBNull or on
                    // text it cannot parse, and that error surfaces through the catch below as a
                    // thrown Exception.
                    cols.Area3 = Convert.ToDateTime(oReader["Area3"]);
                    cols.Area4 = oReader["Area4"].ToString();
                    cols.Area5 = oReader["Area5"].ToString();
                    cols.Area6 = oReader["Area6"].ToString();
                    cols.Area7 = oReader["Area7"].ToString();
                    cols.Area8 = oReader["Area8"].ToString();
                    cols.Area9 = oReader["Area9"].ToString();
                    cols.Area10 = oReader["Area10"].ToString();
                    cols.Area11 = oReader["Area11"].ToString();
                    cols.ID = Convert.ToInt32(oReader["ID"]);
                }
            }
            catch (Exception exc)
            {
                throw new Exception("GetAllC1StudentLicence Error :\n" + exc.Message);
            }
            finally
            {
                cnn.Close();
            }

            return cols;
        }

        /// <summary>
        /// Adds a new licence row and returns true once the command runs. ID is not among the
        /// inserted columns, so only Area1 to Area11 are written.
        /// </summary>
        public static bool InsertC1StudentLicence(AccountingProject.Entity.C1StudentLicence sl)
        {
            bool result = false;

            OleDbCommand cmd;
            if (!AccountingProject.Data.Tools.CnnStr.Contains("Data.mdb"))
            {
                // set dateformat dmy is a SQL Server statement that makes the batch read date text
                // as day, month, year. The Data.mdb branch leaves it out and sends only the
                // insert.
                cmd = new OleDbCommand("set dateformat dmy insert into C1StudentLicence(Area1,Area2,Area3,Area4,Area5,Area6,Area7,Area8,Area9,Area10,Area11) values(?,?,?,?,?,?,?,?,?,?,?)", cnn);
            }
            else
            {
                cmd = new OleDbCommand("insert into C1StudentLicence(Area1,Area2,Area3,Area4,Area5,Area6,Area7,Area8,Area9,Area10,Area11) values(?,?,?,?,?,?,?,?,?,?,?)", cnn);
            }
            cmd.Parameters.AddWithValue("?", sl.Area1 ?? "");
            cmd.Parameters.AddWithValue("?", sl.Area2 ?? "");
            // The type is set to OleDbType.Date explicitly instead of being inferred by
            // AddWithValue. This parameter must stay third to line up with Area3 in the column
            // list.
            cmd.Parameters.Add("?", OleDbType.Date).Value = sl.Area3;
            cmd.Parameters.AddWithValue("?", sl.Area4 ?? "");
            cmd.Parameters.AddWithValue("?", sl.Area5 ?? "");
            cmd.Parameters.AddWithValue("?", sl.Area6 ?? "");
            cmd.Parameters.AddWithValue("?", sl.Area7 ?? "");
            cmd.Parameters.AddWithValue("?", sl.Area8 ?? "");
            cmd.Parameters.AddWithValue("?", sl.Area9 ?? "");
            cmd.Parameters.AddWithValue("?", sl.Area10 ?? "");
            cmd.Parameters.AddWithValue("?", sl.Area11 ?? "");

            try
            {
                if (cnn.State == ConnectionState.Closed) { cnn.Open(); }
                cmd.ExecuteNonQuery();
                result = true;
            }
            catch (Exception exc)
            {
                result = false;
                throw new Exception("InsertC1StudentLicence Error:\n" + exc.Message);
            }
            finally
            {
                cnn.Close();
            }
            return result;
        }

        /// <summary>
        /// Overwrites all eleven Area columns of the row whose ID equals sl.ID. Returns true when
        /// the command runs, whether or not a row matched.
        /// </summary>
        public static bool UpdateC1StudentLicence(AccountingProject.Entity.C1StudentLicence sl)
        {
            bool result = false;

            OleDbCommand cmd;
            if (!AccountingProject.Data.Tools.CnnStr.Contains("Data.mdb"))
            {
                // As in the insert, the date-format prefix is sent only on the non-Data.mdb path.
                cmd = new OleDbCommand("set dateformat dmy Update C1StudentLicence set Area1=?,Area2=?,Area3=?,Area4=?,Area5=?,Area6=?,Area7=?,Area8=?,Area9=?,Area10=?,Area11=? where ID=?", cnn);
            }
            else
            {
                cmd = new OleDbCommand("Update C1StudentLicence set Area1=?,Area2=?,Area3=?,Area4=?,Area5=?,Area6=?,Area7=?,Area8=?,Area9=?,Area10=?,Area11=? where ID=?", cnn);
            }
            cmd.Parameters.AddWithValue("?", sl.Area1 ?? "");
            cmd.Parameters.AddWithValue("?", sl.Area2 ?? "");
            cmd.Parameters.Add("?", OleDbType.Date).Value = sl.Area3;
            cmd.Parameters.AddWithValue("?", sl.Area4 ?? "");
            cmd.Parameters.AddWithValue("?", sl.Area5 ?? "");
            cmd.Parameters.AddWithValue("?", sl.Area6 ?? "");
            cmd.Parameters.AddWithValue("?", sl.Area7 ?? "");
            cmd.Parameters.AddWithValue("?", sl.Area8 ?? "");
            cmd.Parameters.AddWithValue("?", sl.Area9 ?? "");
            cmd.Parameters.AddWithValue("?", sl.Area10 ?? "");
            cmd.Parameters.AddWithValue("?", sl.Area11 ?? "");
            // ID binds to the twelfth marker, the one in the WHERE clause, so it has to be added
            // after all the Area values.
            cmd.Parameters.AddWithValue("?", sl.ID);

            try
            {
                if (cnn.State == ConnectionState.Closed) { cnn.Open(); }
                cmd.ExecuteNonQuery();
                result = true;
            }
            catch (Exception exc)
            {
                result = false;
                throw new Exception("UpdateC1StudentLicence Error:\n" + exc.Message);
            }
            finally
            {
                cnn.Close();
            }
            return result;
        }

    }
}
