/*
 * Reads lookup lists and writes log messages through stored procedures on the database named by
 * the "GpsDb" connection string. Counties and Sectors each open a connection, fill a new DataSet
 * with the result sets their procedure returns and close the connection again. Callers therefore
 * get a disconnected copy, and errors there reach them. Log sends one message and discards any
 * database error.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

/// <summary>
/// Jednotlive metody pro komponenty pouzivane v portalu
/// </summary>
namespace GpsLocator.Data
{
    public class Com
    {
        
        /// <summary>
        /// nacita seznam vsech okresu
        /// </summary>
        /// <returns>vraci datovou mnozinu s okresy</returns>
        public static DataSet Counties()
        {

            DataSet ds = new DataSet();

            // The lookup sits outside the try, so a missing "GpsDb" entry throws
            // NullReferenceException straight to the caller.
            String connStr = ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString;

            // Starts as null so the finally block still runs when the constructor or Open fails.
            // Close on null then throws, and the inner catch discards that.
            SqlConnection myConnection = null;

            try
            {

                myConnection = new SqlConnection(connStr);
                myConnection.Open();

                SqlCommand myCommand = new SqlCommand();
                myCommand.CommandText = "uspCom_Counties";
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Connection = myConnection;

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = myCommand;

                // Fill adds one table per result set, named Table, Table1 and so on. An empty
                // result still yields a table with its columns and zero rows.
                da.Fill(ds);
            }
            catch (Exception)
            { throw; }
            finally
            {
                // Runs on success and failure alike, so the connection is released even when Fill
                // throws. The rethrow above keeps the original exception and stack.
                try { myConnection.Close(); }
                catch { }
            }

            return ds;


        }

        /// <summary>
        /// nacita seznam vsech odvetvi
        /// </summary>
        /// <returns>vraci datovou mnozinu s odvetvimi</returns>
        public static DataSet Sectors()
        {

            DataSet ds = new DataSet();

            // As in Counties, a missing "GpsDb" entry throws here, outside the try.
            String connStr = ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString;

            SqlConnection myConnection = null;

            try
            {

                myConnection = new SqlConnection(connStr);
                myConnection.Open();

                SqlCommand myCommand = new SqlCommand();
                myCommand.CommandText = "uspCom_Sectors";
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Connection = myConnection;

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = myCommand;

                // Same table naming and empty-result behaviour as in Counties.
                da.Fill(ds);
            }
            catch (Exception)
            { throw; }
            finally
            {
                try { myConnection.Close(); }
                catch { }
            }

            return ds;


        }
        /// <summary>
        /// Zapise zpravu do logu.
        /// </summary>
        /// <param name="message">Text zpravy</param>
        public static void Log(string message)
        {


            // This lookup is also outside the try, so even Log throws when "GpsDb" is missing.
            String connStr = ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString;

            SqlConnection myConnection = null;

            // Everything in this block is covered by an empty catch, so a failed Open or procedure
            // call is discarded and the message is lost without notice.
            try
            {

                myConnection = new SqlConnection(connStr);
                myConnection.Open();

                SqlCommand myCommand = new SqlCommand();
                myCommand.CommandText = "uspCom_Log_Insert";
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Connection = myConnection;

                // The message travels as a parameter value, not as text joined into the SQL.
                myCommand.Parameters.Add(new SqlParameter("@Message", message));


                myCommand.ExecuteNonQuery();

            }
            catch (Exception)
            { }
            finally
            {
                // Closes the connection whether or not the insert succeeded; a null connection is
                // handled by the inner catch.
                try { myConnection.Close(); }
                catch { }
            }

        }
    }
}
