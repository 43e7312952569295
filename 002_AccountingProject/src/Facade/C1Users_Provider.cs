/*
 * Reads and writes rows of the C1Users table, choosing a database path on each call. When
 * Tools.CnnStrSql is non-empty, each query method uses the shared SqlConnection. Otherwise it uses
 * the shared OleDbConnection; there, a connection string containing "Data.mdb" selects inline
 * Access-style SQL, and any other string selects stored-procedure names or T-SQL batches. Rows
 * read back are mapped into C1Users objects by the two Details helpers, one for each provider.
 * Both connections are static and shared by all callers, and the methods with try blocks open them
 * on demand and close them in finally.
 */
using System;
using System.Linq;
using System.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;
using AccountingProject.Entity;
using System.Data.OleDb;
using System.Data.SqlClient;
using DevExpress.XtraEditors;
using System.Windows;



namespace AccountingProject.Facade
{
    /// <summary>
    /// Static-only class, so all callers work through the same two connection objects below.
    /// </summary>
    public class C1Users_Provider
    {

        /// <summary>
        /// Shared OLE DB connection built once from Tools.CnnStr when the class is first used. Each
        /// method that opens it also closes it in its finally block, so it should be closed between
        /// calls.
        /// </summary>
        public static OleDbConnection cnn = new OleDbConnection(Tools.CnnStr);
        /// <summary>
        /// Shared SQL Server connection built from Tools.CnnStrSql. It is only used when that
        /// string is non-empty, which is the test every branching method makes first.
        /// </summary>
        public static SqlConnection cnnSql = new SqlConnection(Tools.CnnStrSql);
        /// <summary>
        /// Copies one row from an OLE DB reader into an existing C1Users. The reader must already
        /// be positioned on a row by Read(), and the column names must match exactly. Callers
        /// create the object and call this once per row.
        /// </summary>
        public static void C1UsersDetails(C1Users usr, OleDbDataReader dr)
        {
            // The Convert.ToBoolean, ToDateTime and ToInt32 calls throw if the column holds
            // DBNull. A row with a NULL flag, date or ID therefore fails the whole read, and the
            // caller's catch turns that into a null result.
            usr.IsActiveUser = Convert.ToBoolean(dr["IsActiveUser"]);
            usr.IsInsert = Convert.ToBoolean(dr["IsInsert"]);
            usr.IsEdit = Convert.ToBoolean(dr["IsEdit"]);
            usr.IsDelete = Convert.ToBoolean(dr["IsDelete"]);
            usr.IsAdmin = Convert.ToBoolean(dr["IsAdmin"]);
            // ToString on a DBNull column gives an empty string, so NULL text columns load as ""
            // rather than failing.
            usr.NameSurname = dr["NameSurname"].ToString();
            usr.Pwd = dr["Pwd"].ToString();
            usr.UserName = dr["UserName"].ToString();
            usr.RecordDate = Convert.ToDateTime(dr["RecordDate"]);
            usr.ID = Convert.ToInt32(dr["ID"]);
        }
        /// <summary>
        /// Same column-to-property mapping as C1UsersDetails, but for a SqlDataReader, so a column
        /// change must be made in both helpers.
        /// </summary>
        public static void C1UsersDetailsSql(C1Users usr, SqlDataReader dr)
        {
            usr.IsActiveUser = Convert.ToBoolean(dr["IsActiveUser"]);
            usr.IsInsert = Convert.ToBoolean(dr["IsInsert"]);
            usr.IsEdit = Convert.ToBoolean(dr["IsEdit"]);
            usr.IsDelete = Convert.ToBoolean(dr["IsDelete"]);
            usr.IsAdmin = Convert.ToBoolean(dr["IsAdmin"]);
            usr.NameSurname = dr["NameSurname"].ToString();
            usr.Pwd = dr["Pwd"].ToString();
            usr.UserName = dr["UserName"].ToString();
            usr.RecordDate = Convert.ToDateTime(dr["RecordDate"]);
            usr.ID = Convert.ToInt32(dr["ID"]);
        }
        /// <summary>
        /// Adds a new user and returns true if the command ran, or false after showing the error.
        /// The new row always gets IsActiveUser set to 1 (or True), whatever usr.IsActiveUser
        /// holds, and the ID is left for the database to assign.
        /// </summary>
        public static bool InsertC1Users(C1Users usr)
        {
            bool result = false;
            // An empty CnnStrSql is the signal to fall back to the OLE DB connection in the else
            // branch.
            if (Tools.CnnStrSql != "")
            {
                // The "set dateformat dmy" statement runs in the same batch ahead of the insert.
                // The active flag is written as the literal 1, so there are eight parameters for
                // nine columns.
                SqlCommand cmd = new SqlCommand("set dateformat dmy insert into C1Users" +
                        "(NameSurname," +
                        "RecordDate," +
                        "UserName," +
                        "Pwd," +
                        "IsActiveUser," +
                        "IsInsert," +
                        "IsEdit," +
                        "IsDelete," +
                        "IsAdmin)" +
                        " values(@NameSurname,@RecordDate,@UserName,@Pwd,1,@IsInsert,@IsEdit,@IsDelete,@IsAdmin)", cnnSql);
                // The cast to object lets ?? substitute "" for a null string, so a missing name is
                // stored as an empty string rather than NULL.
                cmd.Parameters.AddWithValue("@NameSurname", (object)usr.NameSurname ?? "");
                cmd.Parameters.AddWithValue("@RecordDate", usr.RecordDate);
                cmd.Parameters.AddWithValue("@UserName", (object)usr.UserName ?? "");
                cmd.Parameters.AddWithValue("@Pwd", (object)usr.Pwd ?? "");
                cmd.Parameters.AddWithValue("@IsInsert", usr.IsInsert);
                cmd.Parameters.AddWithValue("@IsEdit", usr.IsEdit);
                cmd.Parameters.AddWithValue("@IsDelete", usr.IsDelete);
                cmd.Parameters.AddWithValue("@IsAdmin", usr.IsAdmin);
                // Errors are caught here and reported with a message box. The caller only sees the
                // false return, never the exception.
                try
                {
                    // The connection is opened only if closed, because the static object may
                    // already be open.
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    cmd.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    XtraMessageBox.Show("C1Users_Provider - InsertC1Users Error:\n" + ex.Message);
                }
                finally
                {
                    // Closing in finally returns the shared connection to the closed state, which
                    // the next call's State check relies on.
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;
                // A non-Access OLE DB target gets the T-SQL dateformat prefix. An Access file gets
                // plain SQL with the Jet literal True in place of 1.
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    // OLE DB binds parameters by position, not by name. The Add calls below must
                    // follow the order of the eight ? marks, which is NameSurname, RecordDate,
                    // UserName, Pwd, then the four permission flags.
                    cmd = new OleDbCommand("set dateformat dmy insert into C1Users" +
                            "(NameSurname," +
                            "RecordDate," +
                            "UserName," +
                            "Pwd," +
                            "IsActiveUser," +
                            "IsInsert," +
                            "IsEdit," +
                            "IsDelete," +
                            "IsAdmin)" +
                            " values(?,?,?,?,1,?,?,?,?)", cnn);
                }
                else
                {
                    cmd = new OleDbCommand("insert into C1Users" +
                            "(NameSurname," +
                            "RecordDate," +
                            "UserName," +
                            "Pwd," +
                            "IsActiveUser," +
                            "IsInsert," +
                            "IsEdit," +
                            "IsDelete," +
                            "IsAdmin)" +
                            " values(?,?,?,?,True,?,?,?,?)", cnn);
                }
                // The "@..." names here are labels only; the order of these eight lines is what
                // maps values to the ? placeholders.
                cmd.Parameters.AddWithValue("@NameSurname", (object)usr.NameSurname ?? "");
                // RecordDate is typed explicitly as OleDbType.Date instead of letting AddWithValue
                // infer the type from the DateTime.
                cmd.Parameters.Add("@RecordDate", OleDbType.Date).Value = usr.RecordDate;
                cmd.Parameters.AddWithValue("@UserName", (object)usr.UserName ?? "");
                cmd.Parameters.AddWithValue("@Pwd", (object)usr.Pwd ?? "");
                cmd.Parameters.AddWithValue("@IsInsert", usr.IsInsert);
                cmd.Parameters.AddWithValue("@IsEdit", usr.IsEdit);
                cmd.Parameters.AddWithValue("@IsDelete", usr.IsDelete);
                cmd.Parameters.AddWithValue("@IsAdmin", usr.IsAdmin);
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    cmd.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    XtraMessageBox.Show("C1Users_Provider - InsertC1Users Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            // Stays false if either branch failed, and true only after ExecuteNonQuery returned.
            return result;
        }
        /// <summary>
        /// Rewrites the name, login and flag columns of the row whose ID equals usr.ID. RecordDate
        /// is not part of the SET list, so it keeps its stored value. The method returns true even
        /// when no row has that ID, because the affected-row count is not checked.
        /// </summary>
        public static bool UpdateC1Users(C1Users usr)
        {
            bool result = false;
            string cmd = "";
            if (Tools.CnnStrSql != "")
            {
                #region SQL
                // The ID is appended as a number; for example, usr.ID 7 yields "... where ID=7".
                // Unlike the insert, IsActiveUser is bound from the object, so this is where a
                // user can be deactivated.
                cmd = "Update C1Users set NameSurname=@NameSurname,UserName=@UserName,Pwd=@Pwd,IsActiveUser=@IsActiveUser,IsInsert=@IsInsert,IsEdit=@IsEdit,IsDelete=@IsDelete,IsAdmin=@IsAdmin where ID=" + usr.ID;
                SqlCommand cmd2 = new SqlCommand(cmd, cnnSql);
                cmd2.Parameters.AddWithValue("@NameSurname", (object)usr.NameSurname ?? "");
                cmd2.Parameters.AddWithValue("@UserName", (object)usr.UserName ?? "");
                cmd2.Parameters.AddWithValue("@Pwd", (object)usr.Pwd ?? "");
                cmd2.Parameters.AddWithValue("@IsActiveUser", usr.IsActiveUser);
                cmd2.Parameters.AddWithValue("@IsInsert", usr.IsInsert);
                cmd2.Parameters.AddWithValue("@IsEdit", usr.IsEdit);
                cmd2.Parameters.AddWithValue("@IsDelete", usr.IsDelete);
                cmd2.Parameters.AddWithValue("@IsAdmin", usr.IsAdmin);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    cmd2.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    XtraMessageBox.Show("C1Users_Provider - UpdateC1Users Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
                #endregion
            }
            else
            {
                // Eight positional ? marks followed by the concatenated ID. The parameter lines
                // below must keep this SET order.
                cmd = "Update C1Users set NameSurname=?,UserName=?,Pwd=?,IsActiveUser=?,IsInsert=?,IsEdit=?,IsDelete=?,IsAdmin=? where ID=" + usr.ID;
                OleDbCommand cmd2 = new OleDbCommand(cmd, cnn);
                cmd2.Parameters.AddWithValue("@NameSurname", (object)usr.NameSurname ?? "");
                cmd2.Parameters.AddWithValue("@UserName", (object)usr.UserName ?? "");
                cmd2.Parameters.AddWithValue("@Pwd", (object)usr.Pwd ?? "");
                cmd2.Parameters.AddWithValue("@IsActiveUser", usr.IsActiveUser);
                cmd2.Parameters.AddWithValue("@IsInsert", usr.IsInsert);
                cmd2.Parameters.AddWithValue("@IsEdit", usr.IsEdit);
                cmd2.Parameters.AddWithValue("@IsDelete", usr.IsDelete);
                cmd2.Parameters.AddWithValue("@IsAdmin", usr.IsAdmin);
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    cmd2.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    XtraMessageBox.Show("C1Users_Provider - UpdateC1Users Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return result;
        }
        /// <summary>
        /// Deletes the row with the given ID and returns true if the command ran. A missing ID
        /// still counts as success because the affected-row count is ignored.
        /// </summary>
        public static bool DeleteC1Users(int id)
        {
            bool result = false;
            if (Tools.CnnStrSql != "")
            {
                // With id 12, the text sent is "Delete from C1Users where ID=12".
                SqlCommand cmd = new SqlCommand("Delete from C1Users where ID=" + id, cnnSql);
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    cmd.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    XtraMessageBox.Show("C1Users_Provider - DeleteC1Users Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                // This OLE DB delete uses the same text for Access and non-Access targets, since
                // it needs no dialect-specific syntax.
                OleDbCommand cmd = new OleDbCommand("Delete from C1Users where ID=" + id, cnn);
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        cnn.Open();
                    }
                    cmd.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    XtraMessageBox.Show("C1Users_Provider - DeleteC1Users Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return result;
        }
        /// <summary>
        /// Returns active users as a DataTable. There is no try block here, so a database error
        /// propagates to the caller instead of showing a message box.
        /// </summary>
        public static DataTable AllC1Users()
        {
            DataTable table = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                // Tools.GiveCommandSql is given the shared connection and the procedure name. The
                // adapter's Fill opens and closes the connection itself when it finds it closed,
                // which is why no Open call appears.
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_AllUsers");
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(table);
            }
            else
            {
                OleDbCommand cmd;
                // Non-Access OLE DB targets run the same named procedure. Access files have no
                // stored procedures, so they get an inline SELECT instead.
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    cmd = Tools.GiveCommand(cnn, "sp_AllUsers");
                }
                else
                {
                    // Filters on IsActiveUser=True, which keeps this branch in line with the
                    // "active users" meaning of the method.
                    cmd = new OleDbCommand("Select * from C1Users where IsActiveUser=True", cnn);
                }
                OleDbDataAdapter adapter = new OleDbDataAdapter(cmd);
                adapter.Fill(table);
            }
            return table;
        }
        /// <summary>
        /// Like AllC1Users but without the active filter, so inactive users are included. Errors
        /// propagate to the caller in the same way.
        /// </summary>
        public static DataTable GetAllUsers()
        {
            DataTable table = new DataTable();
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetAllUsers");
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(table);
            }
            else
            {
                OleDbCommand cmd;
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetAllUsers");
                }
                else
                {
                    // Returns every column of every row, so the table's columns are whatever the
                    // C1Users table currently has.
                    cmd = new OleDbCommand("Select * from C1Users", cnn);
                }
                OleDbDataAdapter adapter = new OleDbDataAdapter(cmd);
                adapter.Fill(table);
            }
            return table;
        }
        /// <summary>
        /// Looks up one user by ID. It returns null when no row matches or when any error occurs,
        /// so callers must check for null before use.
        /// </summary>
        public static C1Users GetC1UsersByID(int recid)
        {
            C1Users usr = null;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1UsersByID");
                // The procedure receives the ID through @id. The inline Access query below builds
                // it into the text instead.
                cmd.Parameters.AddWithValue("@id", recid);
                SqlDataReader dr = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    dr = cmd.ExecuteReader();
                    // Each row replaces usr, so if several rows came back, the last one read would
                    // be returned.
                    while (dr.Read())
                    {
                        usr = new C1Users();
                        C1UsersDetailsSql(usr, dr);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including a DBNull in a converted column, discards a partly
                    // filled object and returns null.
                    usr = null;
                    XtraMessageBox.Show("C1Users_Provider - GetC1UsersByID Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {

                OleDbCommand cmd;
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1UsersByID");
                    cmd.Parameters.AddWithValue("@id", recid);
                }
                else
                {
                    // recid is an int, so the text is a plain number comparison, for example
                    // "where ID=5".
                    cmd = new OleDbCommand("Select * from C1Users where ID=" + recid, cnn);
                }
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
                        usr = new C1Users();
                        C1UsersDetails(usr, dr);
                    }
                }
                catch (Exception ex)
                {
                    usr = null;
                    XtraMessageBox.Show("C1Users_Provider - GetC1UsersByID Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return usr;
        }
        /// <summary>
        /// Finds a user by login name, returning the last matching row, or null if there is none or
        /// an error occurs. In the Access branch, inactive users are returned too, since the query
        /// does not filter on IsActiveUser.
        /// </summary>
        public static C1Users GetC1UsersByUserName(string usr_name)
        {
            C1Users usr = null;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_GetC1UsersByUserName");
                cmd.Parameters.AddWithValue("@uname", usr_name);
                SqlDataReader dr = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    dr = cmd.ExecuteReader();
                    // Reading all rows and keeping the last means a duplicated user name silently
                    // returns only one of them.
                    while (dr.Read())
                    {
                        usr = new C1Users();
                        C1UsersDetailsSql(usr, dr);
                    }
                }
                catch (Exception ex)
                {
                    usr = null;
                    XtraMessageBox.Show("C1Users_Provider - GetC1UsersByUserName Error:\n" + ex.Message);
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    cmd = Tools.GiveCommand(cnn, "sp_GetC1UsersByUserName");
                    cmd.Parameters.AddWithValue("@uname", usr_name);
                }
                else
                {
                    // A single positional ? is bound by the next line, with null mapped to "".
                    cmd = new OleDbCommand("Select * from C1Users where UserName=?", cnn);
                    cmd.Parameters.AddWithValue("@uname", (object)usr_name ?? "");
                }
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
                        usr = new C1Users();
                        C1UsersDetails(usr, dr);
                    }
                }
                catch (Exception ex)
                {
                    usr = null;
                    XtraMessageBox.Show("C1Users_Provider - GetC1UsersByUserName Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return usr;
        }
        /// <summary>
        /// Checks a user name and password pair, returning true if the query yields at least one
        /// row. The Access branch also requires IsActiveUser=True, so inactive users fail to log in
        /// there.
        /// </summary>
        public static bool C1UsersLogin(string usrname, string pwd)
        {
            bool result = false;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_C1UsersLogin");
                cmd.Parameters.AddWithValue("@uname", usrname);
                cmd.Parameters.AddWithValue("@pwd", pwd);
                SqlDataReader dr = null;
                try
                {
                    if (cnnSql.State == ConnectionState.Closed)
                    {
                        cnnSql.Open();
                    }
                    dr = cmd.ExecuteReader();
                    // Only the existence of a row matters; its columns are never read.
                    while (dr.Read())
                    {
                        result = true;
                    }
                }
                catch
                {
                    // The SQL Server branch swallows errors silently and reports them as a failed
                    // login. The OLE DB branch below also shows a message box.
                    result = false;
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    cmd = Tools.GiveCommand(cnn, "sp_C1UsersLogin");
                    cmd.Parameters.AddWithValue("@uname", usrname);
                    cmd.Parameters.AddWithValue("@pwd", pwd);
                }
                else
                {
                    // Two positional parameters; the user name must be added before the password
                    // to match the order of the ? marks.
                    cmd = new OleDbCommand("Select * from C1Users where UserName=? and Pwd=? and IsActiveUser=True", cnn);
                    cmd.Parameters.AddWithValue("@uname", (object)usrname ?? "");
                    cmd.Parameters.AddWithValue("@pwd", (object)pwd ?? "");
                }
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
                        result = true;
                    }
                }
                catch (Exception ex)
                {
                    // On OLE DB failure, the method returns false and shows the error, unlike the
                    // silent SQL Server branch above.
                    result = false;
                    XtraMessageBox.Show("C1Users_Provider - C1UsersLogin Error:\n" + ex.Message);
                }
                finally
                {
                    cnn.Close();
                }
            }
            return result;
        }
        /// <summary>
        /// Returns the ID of a user with the given name, or 0 when none is found or any error
        /// occurs. Callers can therefore test for 0 to see whether a name is free, provided no real
        /// row has ID 0.
        /// </summary>
        public static int C1ControlUserName(string usrname)
        {
            int result = 0;
            if (Tools.CnnStrSql != "")
            {
                SqlCommand cmd = Tools.GiveCommandSql(cnnSql, "sp_C1ControlUserName");
                cmd.Parameters.AddWithValue("@uname", usrname);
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
                        // With more than one match, the ID from the last row read is kept.
                        result = Convert.ToInt32(dr["ID"]);
                    }
                }
                catch
                {
                    // Errors are swallowed and reported as 0, so they are indistinguishable from
                    // "name not found".
                    result = 0;
                }
                finally
                {
                    cnnSql.Close();
                }
            }
            else
            {
                OleDbCommand cmd;
                if (Tools.CnnStr.Contains("Data.mdb") == false)
                {
                    cmd = Tools.GiveCommand(cnn, "sp_C1ControlUserName");
                    cmd.Parameters.AddWithValue("@uname", usrname);
                }
                else
                {
                    // This query does not filter on IsActiveUser, so an inactive user's name still
                    // counts as taken.
                    cmd = new OleDbCommand("Select * from C1Users where UserName=?", cnn);
                    cmd.Parameters.AddWithValue("@uname", (object)usrname ?? "");
                }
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
                        result = Convert.ToInt32(dr["ID"]);
                    }
                }
                catch
                {
                    result = 0;
                }
                finally
                {
                    cnn.Close();
                }
            }
            return result;
        }
    }
}
