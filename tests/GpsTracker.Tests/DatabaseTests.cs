/*
 * Calls the data layer directly against the test database and checks logins, user records and
 * rights, tabs, functions, stored positions and the application log. Query runs a stored procedure
 * without parameters and returns its first result set, so other tests read the newest log rows
 * with it. Several tests add rows that stay in the database, so their logins or messages are
 * chosen to be unique or to be refused on a second insert.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using GpsLocator;
using GpsLocator.Data;
using GpsLocator.Data.Objects;
using Xunit;

namespace GpsTracker.Tests
{
    /// <summary>The portal's data access, through the SQL Server stand-in to the seeded MariaDB.</summary>
    public class DatabaseTests
    {
        /// <summary>
        /// The adapter opens and closes the connection itself. The using block releases it even
        /// when Fill throws. Callers read Rows[0] as the newest row, which relies on the order the
        /// procedure returns.
        /// </summary>
        internal static DataTable Query(string procedure)
        {
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["GpsDb"].ConnectionString))
            {
                SqlDataAdapter da = new SqlDataAdapter(procedure, conn);
                da.SelectCommand.CommandType = CommandType.StoredProcedure;
                DataTable dt = new DataTable();
                da.Fill(dt);
                return dt;
            }
        }

        [Fact]
        public void LoginFindsTheAdministratorAndRefusesAWrongPassword()
        {
            // Arguments are login, password and user type A. A match returns a single row with the
            // ID and the URL of the default tab.
            DataTable dt = App.Login("admin", "admin", "A").Tables[0];
            Assert.Equal(1, dt.Rows.Count);
            Assert.Equal(1, (int)dt.Rows[0]["UserID"]);
            Assert.Equal("Portal/Default.aspx", dt.Rows[0]["URL"]);

            Assert.Equal(0, App.Login("admin", "wrong", "A").Tables[0].Rows.Count);
        }

        [Fact]
        public void AddedUserIsListedWithTheRightsOfItsCommaList()
        {
            User u = new User { Login = "db-add", Password = "pw1", UserType = "A", FirstName = "Ann", LastName = "Added", UserRights = "Portal.Doc,Portal.Bug", UID = 1 };
            App.UserAdd(u);
            // A login that is taken is refused, and the caller is told.
            Assert.ThrowsAny<SqlException>(() => App.UserAdd(u));

            DataRow row = null;
            foreach (DataRow r in App.Users("A").Tables[0].Rows)
                if ((string)r["Login"] == "db-add") row = r;
            Assert.NotNull(row);
            List<string> rights = App.UserRights((int)row["UserID"]);
            // The rights were given as Doc then Bug but come back in the order UserRights returns,
            // here Bug first.
            Assert.Equal(new[] { "Portal.Bug", "Portal.Doc" }, rights.ToArray());
        }

        [Fact]
        public void UpdateWithAnEmptyPasswordKeepsTheOldOneAndReplacesTheRights()
        {
            App.UserAdd(new User { Login = "db-upd", Password = "old-pw", UserType = "A", FirstName = "U", LastName = "P", UserRights = "Portal.Doc", UID = 1 });
            int id = (int)App.Login("db-upd", "old-pw", "A").Tables[0].Rows[0]["UserID"];

            // The empty password must leave the stored one in place, which is checked by signing
            // in with the old password.
            App.UserUpdate(new User { UserID = id, Login = "db-upd", Password = "", FirstName = "Renamed", LastName = "P", UserRights = "Portal.Bug", UID = 1 });

            Assert.Equal(1, App.Login("db-upd", "old-pw", "A").Tables[0].Rows.Count);
            Assert.Equal("Renamed", App.UserDetail(id).Tables[0].Rows[0]["FirstName"]);
            Assert.Equal(new[] { "Portal.Bug" }, App.UserRights(id).ToArray());
            // Renaming to a login that another user holds is refused with a database error.
            Assert.ThrowsAny<SqlException>(() => App.UserUpdate(new User { UserID = id, Login = "admin", Password = "", FirstName = "U", LastName = "P", UserRights = "Portal.Bug", UID = 1 }));
        }

        [Fact]
        public void TabsGiveTabsAndLinksWithIntegerTabIds()
        {
            DataSet ds = App.Tabs("Menu");
            Assert.Equal(2, ds.Tables.Count);
            Assert.Equal(typeof(int), ds.Tables[0].Columns["TabID"].DataType);
            Assert.Equal(typeof(int), ds.Tables[1].Columns["TabID"].DataType);
            // The count of top-level tab rows in the seeded data.
            Assert.Equal(9, ds.Tables[0].Rows.Count);
            Assert.Contains(ds.Tables[1].Rows.Cast<DataRow>(), r => (string)r["URL"] == "App/Users.aspx" && (int)r["TabID"] == 4);
        }

        [Fact]
        public void UnknownFunctionIsNull()
        {
            Assert.Null(App.Function("No.Such.Function"));
            // A known function returns its row, so its columns can be read by name.
            Assert.Equal("Admin", App.Function("Admin.App.Users")["Section"]);
        }

        [Fact]
        public void SavedCoordinatesAreTheActualPositionAndPartOfTheTrace()
        {
            // The positions are emptied first, so the fix saved next is the only one and therefore
            // the actual position.
            GpsConections.DeletePositions();
            PortalTests.SaveFix("49.1 16.6", DateTime.Now);

            Assert.Equal("49.1 16.6", GpsConections.ActualPosition().Rows[0]["Position"]);
            DataTable trace = GpsConections.GetTrace(2, 0);
            // The last row of the trace is taken as the newest fix.
            Assert.Equal("49.1 16.6", trace.Rows[trace.Rows.Count - 1]["Position"]);
        }

        [Fact]
        public void LogWriteReachesTheApplicationLog()
        {
            // The GUID makes the message unique, so finding it as the newest log row proves that
            // this write reached the log.
            string message = "log test " + Guid.NewGuid();
            Log.Write(message);
            Assert.Equal(message, Query("uspCom_Log").Rows[0]["Message"]);
        }
    }
}
