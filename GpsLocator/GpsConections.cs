/*
 * Reads and clears stored position data through three stored procedures: one for the current
 * positions, one for a saved trace for a user and road pair, and one bulk delete. Each method
 * reads the GpsDb connection string, opens its own connection and runs one StoredProcedure
 * command. Queries hand back the first DataTable of a newly filled DataSet. Nothing is kept
 * between calls, so no call order is required.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

    /// <summary>
    /// Position data access. Unlike App, failures here are not logged: they reach the caller. The
    /// GpsDb lookup sits outside the try, so a missing connection string throws straight to it.
    /// </summary>
    public class GpsConections
    {
        //******************ACTUAL POSITION****************// 
        public static DataTable ActualPosition()
        {
            // Returns the first result table of uspPosition_Actual, which takes no parameters.
            SqlConnection conectionDb = null;
            string cnsConectionString = ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString;
            DataSet ds = new DataSet();

            try
            {
                conectionDb = new SqlConnection(cnsConectionString);
                conectionDb.Open();

                SqlCommand command = new SqlCommand();
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "uspPosition_Actual";
                command.Connection = conectionDb;

                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = command;
                sda.Fill(ds);

            }
            catch (Exception)
            {
                // This catch only rethrows; the finally block still closes the connection before
                // the exception leaves the method.
                throw;
            }
            finally
            {
                // If the connection was never created, Close throws on null and the inner empty
                // catch absorbs it.
                try { conectionDb.Close(); }
                catch { }
            }
            // Tables[0] is read after the finally block. If the procedure yields no result set,
            // this line throws IndexOutOfRangeException instead of returning an empty table.
            return ds.Tables[0];
        }

        //////////////////////////////DELETE
        public static void DeletePositions()
        {

            // Runs uspPositions_Del with no parameters, so which rows go is decided wholly inside
            // the procedure. The affected-row count is discarded.
            SqlConnection conectionDb = null;
            string cnsConectionString = ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString;

            try
            {
                conectionDb = new SqlConnection(cnsConectionString);
                conectionDb.Open();

                SqlCommand command = new SqlCommand();
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "uspPositions_Del";
                command.Connection = conectionDb;
                command.ExecuteNonQuery();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                try { conectionDb.Close(); }
                catch { }
            }
        }


        //////////////////////////////GET TRACE

        public static DataTable GetTrace(int userID, int roadID)
        {
            // Loads the stored points for one userID and roadID pair through uspPositions_Load.
            // Both values are passed as int parameters.
            SqlConnection conectionDb = null;
            string cnsConectionString = ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString;
            DataSet ds = new DataSet();

            try
            {
                conectionDb = new SqlConnection(cnsConectionString);
                conectionDb.Open();

                SqlCommand command = new SqlCommand();
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "uspPositions_Load";
                command.Parameters.Add(new SqlParameter("@UserID", userID));
                command.Parameters.Add(new SqlParameter("@RoadID", roadID));
                command.Connection = conectionDb;

                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = command;
                sda.Fill(ds);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                try { conectionDb.Close(); }
                catch { }
            }
            // As in ActualPosition, this throws when the procedure returns no result set.
            return ds.Tables[0];
        }
    }
