/*
 * Exposes GPS tracking data over SOAP, with each method calling one SQL Server stored procedure
 * through the connection string GpsDb. CheckLogin must run first within a session: it stores the
 * matched user ID in Session["UserID"], and SaveCoordinates, GetRoads and AddRoad throw
 * UnauthorizedAccessException for any other userID. Each call opens its own connection and closes
 * it in finally. Errors go to the database through Log; the write methods rethrow them, and the
 * read methods swallow them.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;


namespace WebService
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class Service1 : System.Web.Services.WebService
    {
        /// <summary>
        /// EnableSession exposes the session that CheckLogin filled. int.Equals(object) is true
        /// only for a boxed int of equal value, so a session with no UserID fails the check.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public void SaveCoordinates(string coordinates, DateTime date, int userID, int roadID)
        {
            // Only the user whom CheckLogin signed in within this session may write
            if (!userID.Equals(Session["UserID"])) throw new UnauthorizedAccessException();
            SqlConnection ConexionBD = null;
            try
            {
                ConexionBD = new SqlConnection(ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString);
                ConexionBD.Open();

                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "uspPosition_Insert";

                cmd.Parameters.Add(new SqlParameter("@position", coordinates));
                cmd.Parameters.Add(new SqlParameter("@date", date));
                cmd.Parameters.Add(new SqlParameter("@UserID", userID));
                cmd.Parameters.Add(new SqlParameter("@RoadID", roadID));
                cmd.Connection = ConexionBD;

                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                // The error is logged, then rethrown, so the client sees the call fail rather than
                // a silent success.
                Log(ex.ToString());
                throw;
            }
            finally
            {
                // A failure while closing is swallowed so it cannot replace an exception already
                // leaving the try block.
                try
                {
                    if (ConexionBD != null) ConexionBD.Close();
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Returns the UserID of the first row that uspLogin yields for these credentials, or 0
        /// when no row matches or anything fails; that value, 0 included, replaces the session's
        /// UserID.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public int CheckLogin(string name, string pass)
        {
            SqlConnection ConexionBD = null;
            DataSet ds = new DataSet();

            try
            {
                ConexionBD = new SqlConnection(ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString);
                ConexionBD.Open();

                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "uspLogin";

                cmd.Parameters.Add(new SqlParameter("@Login", name));
                cmd.Parameters.Add(new SqlParameter("@Pass", pass));

                cmd.Connection = ConexionBD;




                // Fill leaves an already open connection open, so the finally block below is what
                // closes it.
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;

                da.Fill(ds);

            }
            catch (Exception ex)
            {
                // Database errors are logged but not rethrown; ds then has no table, and the parse
                // step below yields 0.
                Log(ex.ToString());
            }
            finally
            {
                try
                {
                    if (ConexionBD != null) ConexionBD.Close();
                }
                catch
                {

                }
            }

            int userID = 0;
            // No table, no row, or a null or non-numeric UserID all throw here and end as 0; a row
            // with UserID 42 returns 42.
            try
            {
                DataTable dt = ds.Tables[0];
                userID = int.Parse((dt.Rows[0])["UserID"].ToString());
            }
            catch
            {
                userID = 0;
            }
            Session["UserID"] = userID;
            return userID;
        }

        /// <summary>
        /// Returns the first table that uspRoads_Get yields for the signed-in user, or null when
        /// the query failed and ds holds no table.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public DataTable GetRoads(int userID)
        {
            if (!userID.Equals(Session["UserID"])) throw new UnauthorizedAccessException();
            SqlConnection ConexionBD = null;
            DataSet ds = new DataSet();

            try
            {
                ConexionBD = new SqlConnection(ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString);
                ConexionBD.Open();

                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "uspRoads_Get";

                cmd.Parameters.Add(new SqlParameter("@UserID", userID));

                cmd.Connection = ConexionBD;

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;

                da.Fill(ds);

            }
            catch (Exception ex)
            {
                // The error is logged without a rethrow, so a failed query reaches the client as a
                // null table, not a fault.
                Log(ex.ToString());
            }
            finally
            {
                try
                {
                    if (ConexionBD != null) ConexionBD.Close();
                }
                catch
                {

                }
            }



            DataTable dt = null;
            try
            {
                dt = ds.Tables[0];
            }
            catch
            {
            }
            return dt;
        }

        [WebMethod(EnableSession = true)]
        public void AddRoad(int userID, string destination)
        {
            if (!userID.Equals(Session["UserID"])) throw new UnauthorizedAccessException();
            SqlConnection ConexionBD = null;
            try
            {
                ConexionBD = new SqlConnection(ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString);
                ConexionBD.Open();

                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "uspRoad_Insert";

                cmd.Parameters.Add(new SqlParameter("@UserID", userID));
                cmd.Parameters.Add(new SqlParameter("@Cil", destination));
                cmd.Connection = ConexionBD;

                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Log(ex.ToString());
                throw;
            }
            finally
            {
                try
                {
                    if (ConexionBD != null) ConexionBD.Close();
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Writes message through uspCom_Log_Insert; failures from creating the connection onward
        /// are swallowed, so logging raises nothing into a caller that is already handling an
        /// error.
        /// </summary>
        [WebMethod]
        public static void Log(string message)
        {
            string ConnectionString = ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString;
            SqlConnection conn = null;
            try
            {
                conn = new SqlConnection(ConnectionString);
                conn.Open();

                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "uspCom_Log_Insert";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Connection = conn;

                cmd.Parameters.Add(new SqlParameter("@Message", message));
                cmd.ExecuteNonQuery();
            }

            catch
            {
            }
            finally
            {
                try
                {
                    // conn stays null when the SqlConnection constructor throws; the empty catch
                    // absorbs the resulting NullReferenceException.
                    conn.Close();
                }
                catch
                {

                }

            }


        }
    }
}
