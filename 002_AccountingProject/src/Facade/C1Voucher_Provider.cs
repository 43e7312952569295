/*
 * Reads and writes C1Voucher rows through two shared static connections, choosing the backend on
 * each call from Tools.CnnStrSql: the SQL Server connection when it is non-empty, the OleDb one
 * otherwise. Insert, update and delete pass a statement with ? markers and a value array to
 * Execute, which builds the command through Command, opens the connection if closed, runs it and
 * closes it. Lists come through Table, which runs a named procedure or, for a Data.mdb file,
 * inline SQL. Failures in Execute and GetC1VoucherByID are shown in a message box and end as false
 * or null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace AccountingProject.Facade
{
    /// <summary>
    /// Vouchers (promissory notes), in the pattern of C1Cheque_Provider: SQL Server, OleDb against a
    /// SQL Server source (the same stored procedures), or the Access file with inline SQL. Values go
    /// as parameters; errors are shown and give false, null or 0.
    /// </summary>
    public class C1Voucher_Provider
    {
        #region Connection
        /// <summary>
        /// Both connections are built once, on first use of the class, and every method shares
        /// these two objects; a later change to the Tools strings does not reach them.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);
        #endregion

        /// <summary>
        /// The 23 insert columns, VchRecDate first; the order must match Values(vch, true), since
        /// the markers bind by position.
        /// </summary>
        private const string Columns = "VchRecDate,CVType,CVNo,CVAmount,CVVadeTarih,CVVerilisTarih,VchAhzolusTur,VchSenetUzYazanAd,VchDetail,VchSelahiyetliMahkeme,VchOdeyecekAdSoyad,VchOdeyecekVergiDairesi,VchOdeyecekVergiNo,VchOdeyecekTCNo,VchOdeyecekAdres,VchKefilAdSoyad,VchKefilVergiDairesi,VchKefilVergiNo,VchKefilTCNo,VchKefilAdres,VchPath,CVIsPayed,VchIsOk";

        /// <summary>
        /// String columns go through ToString, so a NULL becomes ""; the ID, date and amount
        /// columns go through Convert, which throws on a NULL, and in GetC1VoucherByID that throw
        /// ends as a message and a null result.
        /// </summary>
        public static void C1VoucherDetails(AccountingProject.Entity.C1Voucher vch, IDataRecord dr)
        {
            vch.ID = Convert.ToInt32(dr["ID"]);
            vch.VchRecDate = Convert.ToDateTime(dr["VchRecDate"]);
            vch.CVType = dr["CVType"].ToString();
            vch.CVNo = dr["CVNo"].ToString();
            vch.CVAmount = Convert.ToDecimal(dr["CVAmount"]);
            vch.CVVadeTarih = Convert.ToDateTime(dr["CVVadeTarih"]);
            vch.CVVerilisTarih = Convert.ToDateTime(dr["CVVerilisTarih"]);
            vch.VchAhzolusTur = dr["VchAhzolusTur"].ToString();
            vch.VchSenetUzYazanAd = dr["VchSenetUzYazanAd"].ToString();
            vch.VchDetail = dr["VchDetail"].ToString();
            vch.VchSelahiyetliMahkeme = dr["VchSelahiyetliMahkeme"].ToString();
            vch.VchOdeyecekAdSoyad = dr["VchOdeyecekAdSoyad"].ToString();
            vch.VchOdeyecekVergiDairesi = dr["VchOdeyecekVergiDairesi"].ToString();
            vch.VchOdeyecekVergiNo = dr["VchOdeyecekVergiNo"].ToString();
            vch.VchOdeyecekTCNo = dr["VchOdeyecekTCNo"].ToString();
            vch.VchOdeyecekAdres = dr["VchOdeyecekAdres"].ToString();
            vch.VchKefilAdSoyad = dr["VchKefilAdSoyad"].ToString();
            vch.VchKefilVergiDairesi = dr["VchKefilVergiDairesi"].ToString();
            vch.VchKefilVergiNo = dr["VchKefilVergiNo"].ToString();
            vch.VchKefilTCNo = dr["VchKefilTCNo"].ToString();
            vch.VchKefilAdres = dr["VchKefilAdres"].ToString();
            vch.VchPath = dr["VchPath"].ToString();
            vch.CVIsPayed = dr["CVIsPayed"].ToString();
            vch.VchIsOk = dr["VchIsOk"].ToString();
        }

        private static object[] Values(AccountingProject.Entity.C1Voucher vch, bool withRecDate)
        {
            // The 22 fields after VchRecDate, in column order; with withRecDate the date is put
            // first, giving the 23 values for the insert.
            var values = new List<object> { vch.CVType, vch.CVNo, vch.CVAmount, vch.CVVadeTarih, vch.CVVerilisTarih, vch.VchAhzolusTur, vch.VchSenetUzYazanAd, vch.VchDetail, vch.VchSelahiyetliMahkeme, vch.VchOdeyecekAdSoyad, vch.VchOdeyecekVergiDairesi, vch.VchOdeyecekVergiNo, vch.VchOdeyecekTCNo, vch.VchOdeyecekAdres, vch.VchKefilAdSoyad, vch.VchKefilVergiDairesi, vch.VchKefilVergiNo, vch.VchKefilTCNo, vch.VchKefilAdres, vch.VchPath, vch.CVIsPayed, vch.VchIsOk };
            if (withRecDate)
                values.Insert(0, vch.VchRecDate);
            return values.ToArray();
        }

        public static bool InsertC1Voucher(AccountingProject.Entity.C1Voucher vch)
        {
            // name is used only in the error message: this inline statement runs on either
            // backend, rewritten by Command for SQL Server. Markers(23) gives one marker for each
            // of the 23 columns.
            return Execute("InsertC1Voucher", "insert into C1Voucher(" + Columns + ") values(" + Markers(23) + ")", Values(vch, true));
        }

        /// <summary>
        /// Writes every field except VchRecDate to the row with vch.ID.
        /// </summary>
        public static bool UpdateC1Voucher(AccountingProject.Entity.C1Voucher vch)
        {
            // The 22 values fill the 22 set markers in order, and vch.ID, appended last, fills the
            // where marker.
            var values = new List<object>(Values(vch, false)) { vch.ID };
            return Execute("UpdateC1Voucher", "update C1Voucher set CVType=?,CVNo=?,CVAmount=?,CVVadeTarih=?,CVVerilisTarih=?,VchAhzolusTur=?,VchSenetUzYazanAd=?,VchDetail=?,VchSelahiyetliMahkeme=?,VchOdeyecekAdSoyad=?,VchOdeyecekVergiDairesi=?,VchOdeyecekVergiNo=?,VchOdeyecekTCNo=?,VchOdeyecekAdres=?,VchKefilAdSoyad=?,VchKefilVergiDairesi=?,VchKefilVergiNo=?,VchKefilTCNo=?,VchKefilAdres=?,VchPath=?,CVIsPayed=?,VchIsOk=? where ID=?", values.ToArray());
        }

        public static bool DeleteC1Voucher(int id)
        {
            return Execute("DeleteC1Voucher", "delete from C1Voucher where ID=?", new object[] { id });
        }

        public static AccountingProject.Entity.C1Voucher GetC1VoucherByID(int recid)
        {
            AccountingProject.Entity.C1Voucher vch = null;
            DbConnection connection = Tools.CnnStrSql != "" ? (DbConnection)cnnSql : cnn;
            try
            {
                if (connection.State == ConnectionState.Closed)
                {
                    connection.Open();
                }
                using (var command = Command("Select * from C1Voucher where ID=?", new object[] { recid }))
                using (var dr = command.ExecuteReader())
                {
                    // Each row read replaces vch, so the last row wins; no row leaves it null.
                    while (dr.Read())
                    {
                        vch = new AccountingProject.Entity.C1Voucher();
                        C1VoucherDetails(vch, dr);
                    }
                }
            }
            catch (Exception ex)
            {
                vch = null;
                DevExpress.XtraEditors.XtraMessageBox.Show("C1Voucher_Provider - GetC1VoucherByID Error:\n" + ex.Message);
            }
            finally
            {
                connection.Close();
            }
            return vch;
        }

        public static DataTable GetAllC1Voucher()
        {
            // On the Access file the list holds only rows whose VchIsOk is '1', latest CVVadeTarih
            // first; elsewhere it holds whatever the named procedure returns.
            return Table("sp_GetAllC1Voucher", "Select ID,CVType,CVNo,CVAmount,CVVadeTarih,CVVerilisTarih,CVIsPayed from C1Voucher where VchIsOk='1' order by CVVadeTarih desc");
        }

        public static DataTable C1VoucherTracing()
        {
            // On the Access file: rows with CVIsPayed '0' and VchIsOk '1', in no set order.
            return Table("sp_C1VoucherTracing", "Select ID,CVType,CVNo,CVAmount,CVVadeTarih,CVVerilisTarih from C1Voucher where CVIsPayed='0' and VchIsOk='1'");
        }

        public static int GetLastC1VoucherID()
        {
            var table = Table("sp_GetLastC1VoucherID", "Select max(ID) from C1Voucher");
            // max(ID) over an empty table gives one row holding NULL, which this turns into 0, as
            // it does when no row comes back at all.
            return table.Rows.Count > 0 && table.Rows[0][0] != DBNull.Value ? Convert.ToInt32(table.Rows[0][0]) : 0;
        }

        private static string Markers(int count)
        {
            // new string[count] joins to count-1 commas, each becomes "?,", and a final "?" is
            // added: Markers(3) goes ",," then "?,?," then "?,?,?".
            return string.Join(",", new string[count]).Replace(",", "?,") + "?";
        }

        /// <summary>
        /// The statement on the connection in use; SQL Server takes @p0, @p1, ... for the markers,
        /// Access its dates typed as Date.
        /// </summary>
        private static DbCommand Command(string sql, object[] values)
        {
            DbCommand command;
            if (Tools.CnnStrSql != "")
            {
                // Every '?' is treated as a marker, so statements must have no '?' inside literal
                // text. Example: "delete from C1Voucher where ID=?" splits into two parts and
                // becomes "delete from C1Voucher where ID=@p0".
                var parts = sql.Split('?');
                sql = parts[0];
                for (int i = 1; i < parts.Length; i++)
                    sql += "@p" + (i - 1) + parts[i];
                command = new SqlCommand(sql, cnnSql);
            }
            else
            {
                command = new OleDbCommand(sql, cnn);
            }
            for (int i = 0; i < values.Length; i++)
            {
                var parameter = command.CreateParameter();
                // Names are @p0, @p1, ... to match the rewritten SQL Server text; OleDb ignores
                // names and binds by position, so values must come in marker order. A null value
                // goes as DBNull.Value.
                parameter.ParameterName = "@p" + i;
                parameter.Value = values[i] ?? DBNull.Value;
                // Access takes a date only typed as one, as the cheque provider types it.
                if (values[i] is DateTime && parameter is OleDbParameter)
                    ((OleDbParameter)parameter).OleDbType = OleDbType.Date;
                command.Parameters.Add(parameter);
            }
            return command;
        }

        private static bool Execute(string name, string sql, object[] values)
        {
            DbConnection connection = Tools.CnnStrSql != "" ? (DbConnection)cnnSql : cnn;
            try
            {
                if (connection.State == ConnectionState.Closed)
                {
                    connection.Open();
                }
                // The command is disposed before finally closes the shared connection, so each
                // call leaves it closed whether it succeeds or fails.
                using (var command = Command(sql, values))
                    command.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("C1Voucher_Provider - " + name + " Error:\n" + ex.Message);
                return false;
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// The stored procedure's rows on SQL Server sources, the Access statement's otherwise.
        /// </summary>
        private static DataTable Table(string storedProcedure, string accessSql)
        {
            // Unlike Execute, errors here are not caught and reach the caller. Fill opens and
            // closes the connection itself when it finds it closed.
            DataTable myTable = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                new SqlDataAdapter(Tools.GiveCommandSql(cnnSql, storedProcedure)).Fill(myTable);
            }
            else if (Tools.CnnStr.Contains("Data.mdb") == false)
            {
                // An OleDb string without "Data.mdb" runs the same named procedure, built by
                // Tools.GiveCommand, on the OleDb connection.
                new OleDbDataAdapter(Tools.GiveCommand(cnn, storedProcedure)).Fill(myTable);
            }
            else
            {
                // Only an OleDb string that contains "Data.mdb" reaches the inline statement.
                new OleDbDataAdapter(new OleDbCommand(accessSql, cnn)).Fill(myTable);
            }
            return myTable;
        }
    }
}
