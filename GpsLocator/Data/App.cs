/*
 * Gives the web pages one static entry point for every application-schema stored procedure,
 * covering tabs, logins, user accounts with their rights, the login record and functions. Each
 * method builds a new SqlConnection, opens it, sets up a StoredProcedure SqlCommand with named
 * parameters, and then either fills a DataSet through a SqlDataAdapter or runs ExecuteNonQuery.
 * Nothing is cached or shared between calls, so the methods can be called in any order. The
 * finally blocks swallow any failure of Close itself.
 */
using GpsLocator.Data.Objects;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace GpsLocator.Data
{
    /// <summary>
    /// Static data access for accounts, rights, the login log, tabs and functions. Each call opens
    /// its own connection from the GpsDb connection string and closes it before returning. Every
    /// error is passed to Log.Write, including a missing GpsDb entry, because the lookup sits
    /// inside the try. UserAdd, UserUpdate and UserDelete then throw it on; the other calls
    /// swallow it, and their callers get an empty DataSet, an empty list, or no effect.
    /// </summary>
    public class App
    {
        public static DataSet Tabs (string type)
        {
            SqlConnection conn = null;
            DataSet ds = new DataSet();
            try
            {
                conn = new SqlConnection(ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString);
                conn.Open();

                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "uspApp_Tabs";
                cmd.Parameters.Add(new SqlParameter("@Type", type));
                cmd.Connection = conn;

                // The connection is already open, so Fill uses it and leaves it open. The finally
                // block below is what closes it.
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                da.Fill(ds);
            }
            catch (Exception ex)
            {
                Log.Write(ex);
            }
            finally
            {
                try
                {
                    // conn is still null when the GpsDb lookup or the SqlConnection constructor
                    // threw, and the null check then skips Close. The empty catch keeps a failing
                    // Close from escaping the method and replacing the value it returns.
                    if (conn != null) conn.Close();
                }
                catch { }
            }

            return ds;
        }

        /// <summary>
        /// Passes the login, password and user type unchanged to uspApp_Login and returns whatever
        /// the procedure selects. Any matching is done inside the procedure, not here. A database
        /// failure returns a DataSet with no tables, so callers should check Tables.Count before
        /// reading rows.
        /// </summary>
        public static DataSet Login(string login, string password, string userType)
        {
            SqlConnection conn = null;
            DataSet ds = new DataSet();
            try
            {
                conn = new SqlConnection(ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString);
                conn.Open();

                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "uspApp_Login";
                cmd.Parameters.Add(new SqlParameter("@Login", login));
                cmd.Parameters.Add(new SqlParameter("@Password", password));
                cmd.Parameters.Add(new SqlParameter("@UserType", userType));
                cmd.Connection = conn;

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                da.Fill(ds);
            }
            catch (Exception ex)
            {
                Log.Write(ex);
            }
            finally
            {
                try
                {
                    if (conn != null) conn.Close();
                }
                catch { }
            }

            return ds;
        }

        /// <summary>
        /// Collects the first column of each row returned by uspApp_UserRights into a list of
        /// strings, in the order the procedure returns them. If reading fails partway, the rights
        /// read so far are returned.
        /// </summary>
        public static List<string> UserRights(int userId)
        {
            List<string> ret = new List<string>();

            SqlConnection conn = null;
            try
            {
                conn = new SqlConnection(ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString);
                conn.Open();

                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "uspApp_UserRights";
                cmd.Parameters.Add(new SqlParameter("@UserID", userId));
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Connection = conn;
                // CloseConnection makes closing the reader also close conn. The conn.Close calls
                // that follow, here and in finally, then act on an already closed connection and
                // do nothing.
                SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                while (reader.Read())
                {
                    // GetString throws if the first column is NULL or not a string. That error is
                    // logged, and the rights read before it are still returned.
                    ret.Add(reader.GetString(0));
                }
                reader.Close();
                conn.Close();
            }
            catch (Exception ex)
            {
                Log.Write(ex);
            }
            finally
            {
                try
                {
                    if (conn != null) conn.Close();
                }
                catch { }
            }

            return ret;
        }

        /// <summary>
        /// Records one login attempt through uspApp_UserLogAdd, passing result through unchanged. A
        /// failure here is only logged, so the caller carries on even when nothing was written.
        /// </summary>
        public static void UserLogAdd (int userId, string login, string result)
        {
            SqlConnection conn = null;
            try
            {
                conn = new SqlConnection(ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString);
                conn.Open();

                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "uspApp_UserLogAdd";
                cmd.Parameters.Add(new SqlParameter("@UserID", userId));
                cmd.Parameters.Add(new SqlParameter("@Login", login));
                cmd.Parameters.Add(new SqlParameter("@Result", result));
                cmd.Connection = conn;
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Log.Write(ex);
            }
            finally
            {
                try
                {
                    if (conn != null) conn.Close();
                }
                catch { }
            }
        }

        public static DataSet Users()
        {
            return Users(null);
        }

        public static DataSet Users(string userType)
        {
            SqlConnection conn = null;
            DataSet ds = new DataSet();
            try
            {
                conn = new SqlConnection(ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString);
                conn.Open();

                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "uspApp_Users";
                // With a null userType the command carries no @UserType parameter, so the
                // procedure's own default for it applies. Users() relies on this path.
                if (userType != null ) cmd.Parameters.Add(new SqlParameter("@UserType", userType));
                cmd.Connection = conn;

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                da.Fill(ds);
            }
            catch (Exception ex)
            {
                Log.Write(ex);
            }
            finally
            {
                try
                {
                    if (conn != null) conn.Close();
                }
                catch { }
            }

            return ds;
        }

        /// <summary>
        /// Returns what uspApp_UserDetail selects for one user ID. Both a failed call and an
        /// unknown ID leave the caller to check the Tables and Rows counts.
        /// </summary>
        public static DataSet UserDetail(int userId)
        {
            SqlConnection conn = null;
            DataSet ds = new DataSet();
            try
            {
                conn = new SqlConnection(ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString);
                conn.Open();

                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "uspApp_UserDetail";
                cmd.Parameters.Add(new SqlParameter("@UserID", userId));
                cmd.Connection = conn;

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                da.Fill(ds);
            }
            catch (Exception ex)
            {
                Log.Write(ex);
            }
            finally
            {
                try
                {
                    if (conn != null) conn.Close();
                }
                catch { }
            }

            return ds;
        }

        /// <summary>
        /// Inserts a user through uspApp_UserAdd. Errors are logged and thrown on to the caller.
        /// </summary>
        public static void UserAdd (User u)
        {
            SqlConnection conn = null;
            try
            {
                conn = new SqlConnection(ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString);
                conn.Open();

                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "uspApp_UserAdd";
                cmd.Parameters.Add(new SqlParameter("@Login", u.Login));
                cmd.Parameters.Add(new SqlParameter("@Password", u.Password));
                cmd.Parameters.Add(new SqlParameter("@UserType", u.UserType));
                cmd.Parameters.Add(new SqlParameter("@FirstName", u.FirstName));
                cmd.Parameters.Add(new SqlParameter("@LastName", u.LastName));
                // The rights go out as @Rights here, while UserUpdate sends the same property as
                // @UserRights. Each name has to match its own procedure's declaration.
                cmd.Parameters.Add(new SqlParameter("@Rights",u.UserRights));
                // Email and DefaultTabID are left out when null instead of being sent, so the
                // procedure's defaults decide those values.
                if (u.EmailAddr != null)
                    cmd.Parameters.Add(new SqlParameter("@Email", u.EmailAddr));
                if (u.DefaultTabID != null)
                    cmd.Parameters.Add(new SqlParameter("@DefaultTabID", u.DefaultTabID));
                cmd.Parameters.Add(new SqlParameter("@UID", u.UID));

                cmd.Connection = conn;
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Log.Write(ex);
                // A bare throw rethrows the same exception with its original stack trace. The
                // caller therefore sees exactly what was written to the log.
                throw;
            }
            finally
            {
                try
                {
                    if (conn != null) conn.Close();
                }
                catch { }
            }
        }

        public static void UserUpdate(User u)
        {
            SqlConnection conn = null;
            try
            {
                conn = new SqlConnection(ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString);
                conn.Open();

                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "uspApp_UserUpdate";
                if (u.UserType != null) cmd.Parameters.Add(new SqlParameter("@UserType", u.UserType));
                cmd.Parameters.Add(new SqlParameter("@Login", u.Login));
                cmd.Parameters.Add(new SqlParameter("@Password", u.Password));
                cmd.Parameters.Add(new SqlParameter("@FirstName", u.FirstName));
                cmd.Parameters.Add(new SqlParameter("@LastName", u.LastName));
                if (u.EmailAddr != null)
                    cmd.Parameters.Add(new SqlParameter("@Email", u.EmailAddr));
                if (u.DefaultTabID != null)
                    cmd.Parameters.Add(new SqlParameter("@DefaultTabID", u.DefaultTabID.Value));
                cmd.Parameters.Add(new SqlParameter("@UserRights", u.UserRights));
                cmd.Parameters.Add(new SqlParameter("@UserID", u.UserID));
                cmd.Parameters.Add(new SqlParameter("@UID", u.UID));

                cmd.Connection = conn;
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Log.Write(ex);
                throw;
            }
            finally
            {
                try
                {
                    if (conn != null) conn.Close();
                }
                catch { }
            }
        }

        /// <summary>
        /// Deletes the user with this ID through uspApp_UserDelete. Errors are logged and thrown on.
        /// </summary>
        public static void UserDelete (int userId)
        {
            SqlConnection conn = null;
            try
            {
                conn = new SqlConnection(ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString);
                conn.Open();

                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "uspApp_UserDelete";
                cmd.Parameters.Add(new SqlParameter("@UserID", userId));
                cmd.Connection = conn;
                // The affected-row count that ExecuteNonQuery returns is discarded, so deleting an
                // ID that matches nothing is not reported to the caller.
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Log.Write(ex);
                throw;
            }
            finally
            {
                try
                {
                    if (conn != null) conn.Close();
                }
                catch { }
            }
        }


        /// <summary>
        /// Returns every row that uspApp_Functions selects, with no filter parameter.
        /// </summary>
        public static DataSet Functions ()
        {
            SqlConnection conn = null;

            DataSet ds = new DataSet();
            try
            {
                conn = new SqlConnection(ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString);
                conn.Open();

                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "uspApp_Functions";
                cmd.Connection = conn;

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                da.Fill(ds);
            }
            catch (Exception ex)
            {
                Log.Write(ex);
            }
            finally
            {
                try
                {
                    if (conn != null) conn.Close();
                }
                catch { }
            }

            return ds;
        }

        /// <summary>
        /// Looks up one function by ID and returns only the first row of the first result table, or
        /// null. A failed call and an ID that matches nothing both end in null, so callers cannot
        /// tell those two cases apart.
        /// </summary>
        public static DataRow Function (string functionID)
        {
            SqlConnection conn = null;

            DataSet ds = new DataSet();
            try
            {
                conn = new SqlConnection(ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString);
                conn.Open();

                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "uspApp_Function";
                cmd.Parameters.Add(new SqlParameter("@FunctionID", functionID));
                cmd.Connection = conn;

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                da.Fill(ds);
            }
            catch (Exception ex)
            {
                Log.Write(ex);
            }
            finally
            {
                try
                {
                    if (conn != null) conn.Close();
                }
                catch { }
            }

            // Tables.Count is tested first because a failed Fill leaves the DataSet with no
            // tables, and reading Tables[0] would then throw. Example: a table with zero rows
            // returns null, and a table with two rows returns only the first.
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return ds.Tables[0].Rows[0];
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Inserts a function through uspApp_Function_Insert, with tabID, sequence and active
        /// passed as ints. A failure is only logged, so the caller is not told when no row was
        /// written.
        /// </summary>
        public static void Function_Insert (string functionID, string section, string description, string url, string name, int tabID, int sequence, int active)
        {
            SqlConnection conn = null;

            try
            {
                conn = new SqlConnection(ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString);
                conn.Open();

                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "uspApp_Function_Insert";
                cmd.Parameters.Add(new SqlParameter("@FunctionID", functionID));
                cmd.Parameters.Add(new SqlParameter("@Section", section));
                cmd.Parameters.Add(new SqlParameter("@Description", description));
                // Only an exact empty string leaves out @Url or @Name. For example, url "" adds no
                // parameter, while a null url is not equal to string.Empty and is still added.
                if (url != string.Empty) cmd.Parameters.Add(new SqlParameter("@Url", url));
                if (name != string.Empty) cmd.Parameters.Add(new SqlParameter("@Name", name));
                cmd.Parameters.Add(new SqlParameter("@TabID", tabID ));
                cmd.Parameters.Add(new SqlParameter("@Sequence", sequence));
                cmd.Parameters.Add(new SqlParameter("@Active", active));
                cmd.Connection = conn;
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Log.Write(ex);
            }
            finally
            {
                try
                {
                    if (conn != null) conn.Close();
                }
                catch { }
            }
        }

        /// <summary>
        /// Sends both the old and the new function ID, old first, along with the other fields. As
        /// in Function_Insert, an empty url or name leaves its parameter out, and failures are only
        /// logged.
        /// </summary>
        public static void Function_Update(string oldFunctionID, string newFunctionID, string section, string description, string url, string name, int tabID, int sequence, int active)
        {
            SqlConnection conn = null;

            try
            {
                conn = new SqlConnection(ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString);
                conn.Open();

                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "uspApp_Function_Update";
                cmd.Parameters.Add(new SqlParameter("@OldFunctionID", oldFunctionID));
                cmd.Parameters.Add(new SqlParameter("@NewFunctionID", newFunctionID));
                cmd.Parameters.Add(new SqlParameter("@Section", section));
                cmd.Parameters.Add(new SqlParameter("@Description", description));
                if (url != string.Empty) cmd.Parameters.Add(new SqlParameter("@Url", url));
                if (name != string.Empty) cmd.Parameters.Add(new SqlParameter("@Name", name));
                cmd.Parameters.Add(new SqlParameter("@TabID", tabID));
                cmd.Parameters.Add(new SqlParameter("@Sequence", sequence));
                cmd.Parameters.Add(new SqlParameter("@Active", active));
                cmd.Connection = conn;
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Log.Write(ex);
            }
            finally
            {
                try
                {
                    if (conn != null) conn.Close();
                }
                catch { }
            }
        }

    }
}
