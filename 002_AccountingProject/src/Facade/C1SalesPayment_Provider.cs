/*
 * Saves and reads sales-payment records in the C1SalesPayment table, and on each call picks one of
 * three data paths. A non-empty Tools.CnnStrSql selects SqlClient. Otherwise OLE DB is used, and a
 * connection string containing "Data.mdb" switches that path to plain SQL text with positional ?
 * parameters instead of stored procedures or the "set dateformat dmy" prefix. Every method works
 * through the two static connections: it opens one if it is closed and closes it again in a
 * finally block or through the data adapter. Write methods return a bool and show an
 * XtraMessageBox on failure, and reader methods map rows through the two Details helpers.
 */
namespace AccountingProject.Facade
{
    using AccountingProject.Entity;
    using DevExpress.XtraEditors;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.OleDb;
    using System.Data.SqlClient;

    public class C1SalesPayment_Provider
    {
        /// <summary>
        /// Built once, when the class is first used, from the value Tools.CnnStr has at that
        /// moment, and then shared by every OLE DB call in this class.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        /// <summary>
        /// The SqlClient counterpart, shared by every method on the SQL Server path; whether it is
        /// used at all depends on Tools.CnnStrSql at call time, not on this field.
        /// </summary>
        public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);

        /// <summary>
        /// Copies the reader's current row into slspay, so Read must already have returned true. A
        /// DBNull in ID or SlsPayRecDate makes the Convert call throw, while DBNull text columns
        /// become "".
        /// </summary>
        private static void C1SalesPaymentDetails(C1SalesPayment slspay, OleDbDataReader dr)
        {
            slspay.ID = Convert.ToInt32(dr["ID"]);
            slspay.SlsPayRecDate = Convert.ToDateTime(dr["SlsPayRecDate"]);
            slspay.SlsPayName = dr["SlsPayName"].ToString();
            slspay.SlsPayDetail = dr["SlsPayDetail"].ToString();
            slspay.MenuType = dr["MenuType"].ToString();
        }

        /// <summary>
        /// Same column mapping as the OLE DB helper but for SqlDataReader; a column added to one
        /// helper has to be added to the other, or the two paths fill different fields.
        /// </summary>
        private static void C1SalesPaymentDetailsSql(C1SalesPayment slspay, SqlDataReader dr)
        {
            slspay.ID = Convert.ToInt32(dr["ID"]);
            slspay.SlsPayRecDate = Convert.ToDateTime(dr["SlsPayRecDate"]);
            slspay.SlsPayName = dr["SlsPayName"].ToString();
            slspay.SlsPayDetail = dr["SlsPayDetail"].ToString();
            slspay.MenuType = dr["MenuType"].ToString();
        }

        /// <summary>
        /// ID is not sent, so the database assigns it. The result is true whenever ExecuteNonQuery
        /// completes without an exception, and false after an error message has been shown.
        /// </summary>
        public static bool InsertC1SalesPayment(C1SalesPayment slspay)
        {
            bool flag = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand command = new SqlCommand("set dateformat dmy insert into C1SalesPayment(SlsPayRecDate,SlsPayName,SlsPayDetail,MenuType) values(@slspayrecdate,@slspayname,@slspaydetail,@menutype)", cnnSql);
                command.Parameters.AddWithValue("@slspayrecdate", slspay.SlsPayRecDate);
                // Null strings are sent as "", so these columns get empty text rather than NULL
                // from this method.
                command.Parameters.AddWithValue("@slspayname", slspay.SlsPayName ?? "");
                command.Parameters.AddWithValue("@slspaydetail", slspay.SlsPayDetail ?? "");
                command.Parameters.AddWithValue("@menutype", slspay.MenuType ?? "");
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    command.ExecuteNonQuery();
                    flag = true;
                }
                catch (Exception exception)
                {
                    flag = false;
                    XtraMessageBox.Show("C1SalesPayment_Provider - InsertC1SalesPayment Error:\n" + exception.Message);
                }
                finally
                {
                    // The connection is closed after every call, even if it was already open
                    // before the call began.
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand command2;
                // Only a connection string naming Data.mdb gets the bare INSERT; any other OLE DB
                // source gets the same "set dateformat dmy" prefix as the SQL Server path.
                if (Tools.CnnStr.Contains("Data.mdb"))
                {
                    command2 = new OleDbCommand("insert into C1SalesPayment(SlsPayRecDate,SlsPayName,SlsPayDetail,MenuType) values(?,?,?,?)", cnn);
                }
                else
                {
                    command2 = new OleDbCommand("set dateformat dmy insert into C1SalesPayment(SlsPayRecDate,SlsPayName,SlsPayDetail,MenuType) values(?,?,?,?)", cnn);
                }
                // OLE DB binds ? markers by position, not by name, so these four Add calls must
                // stay in the column order of the INSERT. The date is given an explicit
                // OleDbType.Date.
                command2.Parameters.Add("@slspayrecdate", OleDbType.Date).Value = slspay.SlsPayRecDate;
                command2.Parameters.AddWithValue("@slspayname", slspay.SlsPayName ?? "");
                command2.Parameters.AddWithValue("@slspaydetail", slspay.SlsPayDetail ?? "");
                command2.Parameters.AddWithValue("@menutype", slspay.MenuType ?? "");
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    command2.ExecuteNonQuery();
                    flag = true;
                }
                catch (Exception exception2)
                {
                    flag = false;
                    XtraMessageBox.Show("C1SalesPayment_Provider - InsertC1SalesPayment Error:\n" + exception2.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return flag;
        }

        /// <summary>
        /// Changes only SlsPayName, SlsPayDetail and MenuType of the row whose ID matches;
        /// SlsPayRecDate is left as stored. An ID that matches no row still returns true, because
        /// the affected-row count is not checked.
        /// </summary>
        public static bool UpdateC1SalesPayment(C1SalesPayment slspay)
        {
            bool flag = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand command = new SqlCommand("set dateformat dmy update C1SalesPayment set SlsPayName=@slspayname,SlsPayDetail=@slspaydetail,MenuType=@menutype where ID=@id", cnnSql);
                command.Parameters.AddWithValue("@slspayname", slspay.SlsPayName ?? "");
                command.Parameters.AddWithValue("@slspaydetail", slspay.SlsPayDetail ?? "");
                command.Parameters.AddWithValue("@menutype", slspay.MenuType ?? "");
                command.Parameters.AddWithValue("@id", slspay.ID);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    command.ExecuteNonQuery();
                    flag = true;
                }
                catch (Exception exception)
                {
                    flag = false;
                    XtraMessageBox.Show("C1SalesPayment_Provider - UpdateC1SalesPayment Error:\n" + exception.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand command2;
                if (Tools.CnnStr.Contains("Data.mdb"))
                {
                    command2 = new OleDbCommand("update C1SalesPayment set SlsPayName=?,SlsPayDetail=?,MenuType=? where ID=?", cnn);
                }
                else
                {
                    command2 = new OleDbCommand("set dateformat dmy update C1SalesPayment set SlsPayName=?,SlsPayDetail=?,MenuType=? where ID=?", cnn);
                }
                command2.Parameters.AddWithValue("@slspayname", slspay.SlsPayName ?? "");
                command2.Parameters.AddWithValue("@slspaydetail", slspay.SlsPayDetail ?? "");
                command2.Parameters.AddWithValue("@menutype", slspay.MenuType ?? "");
                // Added last because the ID fills the final ? in the WHERE clause; moving it would
                // shift every positional value.
                command2.Parameters.AddWithValue("@id", slspay.ID);
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    command2.ExecuteNonQuery();
                    flag = true;
                }
                catch (Exception exception2)
                {
                    flag = false;
                    XtraMessageBox.Show("C1SalesPayment_Provider - UpdateC1SalesPayment Error:\n" + exception2.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return flag;
        }

        /// <summary>
        /// The int id is concatenated straight into the text, so id 42 gives "delete from
        /// C1SalesPayment  where ID=42" on both providers. A missing ID deletes nothing and still
        /// returns true.
        /// </summary>
        public static bool DeleteC1SalesPayment(int id)
        {
            bool flag = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand command = new SqlCommand("delete from C1SalesPayment  where ID=" + id, cnnSql);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    command.ExecuteNonQuery();
                    flag = true;
                }
                catch (Exception exception)
                {
                    flag = false;
                    XtraMessageBox.Show("C1SalesPayment_Provider - DeleteC1SalesPayment Error:\n" + exception.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand command2 = new OleDbCommand("delete from C1SalesPayment  where ID=" + id, cnn);
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    command2.ExecuteNonQuery();
                    flag = true;
                }
                catch (Exception exception2)
                {
                    flag = false;
                    XtraMessageBox.Show("C1SalesPayment_Provider - DeleteC1SalesPayment Error:\n" + exception2.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return flag;
        }

        /// <summary>
        /// Unlike the write methods, this has no try/catch, so a failure propagates to the caller.
        /// Fill opens a closed connection itself and closes it again afterwards.
        /// </summary>
        public static DataTable GetAllC1SalesPayment()
        {
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                // Runs the stored procedure sp_GetAllC1SalesPayment through Tools.GiveCommandSql.
                SqlCommand selectCommand = Tools.GiveCommandSql(cnnSql, "sp_GetAllC1SalesPayment");
                new SqlDataAdapter(selectCommand).Fill(dt);
                return dt;
            }
            // A Data.mdb source reads the whole table with plain SQL, and any other OLE DB source
            // calls the same procedure name through Tools.GiveCommand.
            OleDbCommand command2 = !Tools.CnnStr.Contains("Data.mdb") ? Tools.GiveCommand(cnn, "sp_GetAllC1SalesPayment") : new OleDbCommand("Select * from C1SalesPayment", cnn);
            new OleDbDataAdapter(command2).Fill(dt);
            return dt;
        }

        /// <summary>
        /// Returns null when no row matches or when an error occurs. If several rows come back,
        /// each pass replaces slspay, so the last row read is returned.
        /// </summary>
        public static C1SalesPayment GetC1SalesPaymentByID(int recid)
        {
            C1SalesPayment slspay = null;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand command = Tools.GiveCommandSql(cnnSql, "sp_GetC1SalesPaymentByID");
                command.Parameters.AddWithValue("@id", recid);
                SqlDataReader sqlR = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    sqlR = command.ExecuteReader();
                    while (sqlR.Read())
                    {
                        slspay = new C1SalesPayment();
                        C1SalesPaymentDetailsSql(slspay, sqlR);
                    }
                    // The finally block still closes the connection after this return value is
                    // chosen.
                    return slspay;
                }
                catch (Exception exception)
                {
                    slspay = null;
                    XtraMessageBox.Show("C1SalesPayment_Provider - GetC1SalesPaymentByID Error:\n" + exception.Message);
                    return slspay;
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            // For Data.mdb the ID is written into the query text; for a procedure it goes in as
            // the @id parameter, which is why the parameter is added only on that path.
            OleDbCommand command2 = !Tools.CnnStr.Contains("Data.mdb") ? Tools.GiveCommand(cnn, "sp_GetC1SalesPaymentByID") : new OleDbCommand("Select * from C1SalesPayment where ID=" + recid, cnn);
            if (!Tools.CnnStr.Contains("Data.mdb"))
            {
                command2.Parameters.AddWithValue("@id", recid);
            }
            OleDbDataReader reader = null;
            try
            {
                if (cnn.State == ConnectionState.Closed)
                {
                    cnn.Open();
                }
                reader = command2.ExecuteReader();
                while (reader.Read())
                {
                    slspay = new C1SalesPayment();
                    C1SalesPaymentDetails(slspay, reader);
                }
                return slspay;
            }
            catch (Exception exception2)
            {
                slspay = null;
                XtraMessageBox.Show("C1SalesPayment_Provider - GetC1SalesPaymentByID Error:\n" + exception2.Message);
                return slspay;
            }
            finally
            {
                cnn.Close();
            }
        }

        /// <summary>
        /// Matches MenuType as a substring: "Cash" becomes "%Cash%". A null menutype becomes "%%",
        /// because concatenating null yields "", and so every row with a non-null MenuType matches.
        /// There is no try/catch, so errors reach the caller.
        /// </summary>
        public static DataTable GetC1SalesPaymentByMenuType(string menutype)
        {
            DataTable dt = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                SqlCommand selectCommand = new SqlCommand("Select * from C1SalesPayment where MenuType Like @menutype", cnnSql);
                // The wildcards are part of the parameter value, not of the SQL text, so the
                // user's text is never concatenated into the query.
                selectCommand.Parameters.AddWithValue("@menutype", "%" + menutype + "%");
                new SqlDataAdapter(selectCommand).Fill(dt);
                return dt;
            }
            OleDbCommand command2 = new OleDbCommand("Select * from C1SalesPayment where MenuType Like ?", cnn);
            command2.Parameters.AddWithValue("@menutype", "%" + menutype + "%");
            new OleDbDataAdapter(command2).Fill(dt);
            return dt;
        }

        /// <summary>
        /// Uses the same substring filter as GetC1SalesPaymentByMenuType but builds entity objects.
        /// It returns an empty list when nothing matches and null after an error.
        /// </summary>
        public static List<C1SalesPayment> GetC1SalesPaymentByMenuTypeList(string menutype)
        {
            List<C1SalesPayment> list = new List<C1SalesPayment>();
            if (Tools.CnnStrSql != "")
            {
                SqlCommand command = new SqlCommand("Select * from C1SalesPayment where MenuType Like @menutype", cnnSql);
                command.Parameters.AddWithValue("@menutype", "%" + menutype + "%");
                SqlDataReader sqlR = null;
                C1SalesPayment item = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    sqlR = command.ExecuteReader();
                    while (sqlR.Read())
                    {
                        // A new object is created on each row, so list entries never share a
                        // reference.
                        item = new C1SalesPayment();
                        C1SalesPaymentDetailsSql(item, sqlR);
                        list.Add(item);
                    }
                    return list;
                }
                catch (Exception exception)
                {
                    // Setting the list to null, rather than returning the partly filled one, lets
                    // callers tell a failure apart from an empty result.
                    list = null;
                    XtraMessageBox.Show("C1SalesPayment_Provider - GetC1SalesPaymentByMenuTypeList Error:\n" + exception.Message);
                    return list;
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            OleDbCommand command2 = new OleDbCommand("Select * from C1SalesPayment where MenuType Like ?", cnn);
            command2.Parameters.AddWithValue("@menutype", "%" + menutype + "%");
            OleDbDataReader reader = null;
            C1SalesPayment slspay = null;
            try
            {
                if (cnn.State == ConnectionState.Closed)
                {
                    cnn.Open();
                }
                reader = command2.ExecuteReader();
                while (reader.Read())
                {
                    slspay = new C1SalesPayment();
                    C1SalesPaymentDetails(slspay, reader);
                    list.Add(slspay);
                }
                return list;
            }
            catch (Exception exception2)
            {
                // Same contract as the SQL path: null after an error, with the rows read so far
                // dropped.
                list = null;
                XtraMessageBox.Show("C1SalesPayment_Provider - GetC1SalesPaymentByMenuTypeList Error:\n" + exception2.Message);
                return list;
            }
            finally
            {
                cnn.Close();
            }
        }

        /// <summary>
        /// Looks up records by exact SlsPayName and returns the ID of the last row read. It returns
        /// 0 when no row matches or when any error occurs, so a result of 0 cannot tell "not found"
        /// from "failed".
        /// </summary>
        public static int C1ControlSlsPayName(string payname)
        {
            int num = 0;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand command = Tools.GiveCommandSql(cnnSql, "sp_C1ControlSlsPayName");
                command.Parameters.AddWithValue("@slspayname", payname);
                SqlDataReader sqlR = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    sqlR = command.ExecuteReader();
                    while (sqlR.Read())
                    {
                        num = Convert.ToInt32(sqlR["ID"]);
                    }
                    return num;
                }
                catch
                {
                    // Unlike the other methods, this bare catch shows no message; errors are
                    // folded silently into the 0 result.
                    num = 0;
                    return num;
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            // A Data.mdb source uses an equality query with one positional ?, and any other OLE DB
            // source calls sp_C1ControlSlsPayName.
            OleDbCommand command2 = !Tools.CnnStr.Contains("Data.mdb") ? Tools.GiveCommand(cnn, "sp_C1ControlSlsPayName") : new OleDbCommand("Select * from C1SalesPayment where SlsPayName=?", cnn);
            // Only the Data.mdb branch swaps a null name for ""; the procedure branch passes
            // payname exactly as given.
            if (!Tools.CnnStr.Contains("Data.mdb"))
            {
                command2.Parameters.AddWithValue("@slspayname", payname);
            }
            else
            {
                command2.Parameters.AddWithValue("@slspayname", payname ?? "");
            }
            OleDbDataReader reader = null;
            try
            {
                if (cnn.State == ConnectionState.Closed)
                {
                    cnn.Open();
                }
                reader = command2.ExecuteReader();
                while (reader.Read())
                {
                    // Each row overwrites num, so with duplicate names the ID returned is
                    // whichever row the provider delivers last.
                    num = Convert.ToInt32(reader["ID"]);
                }
                return num;
            }
            catch
            {
                num = 0;
                return num;
            }
            finally
            {
                cnn.Close();
            }
        }
    }
}
