/*
 * Exercises the portal end to end over HTTP: sign-in and sign-out, rights checks, menus, user and
 * function administration, logs, and the tracking and file SOAP services. Browser-driven tests
 * sign in and then follow pages. Soap builds raw SOAP requests and can share one CookieContainer,
 * so calls in one session keep the login that CheckLogin made. Tests that check positions empty
 * them first and then store fixes through SaveFix, because other tests also write positions.
 * Results are also verified through the data layer and through DatabaseTests.Query.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;
using GpsLocator;
using GpsLocator.Data;
using GpsLocator.Data.Objects;
using Xunit;

namespace GpsTracker.Tests
{
    /// <summary>The portal's jobs (P1-P16) over HTTP against the portal that the test command starts.</summary>
    public class PortalTests
    {
        /// <summary>
        /// A fresh Browser for each sign-in, so every session starts without cookies.
        /// </summary>
        internal static Browser SignIn(string login = "admin", string password = "admin")
        {
            Browser b = new Browser().Get("Login.aspx");
            return b.Post("btnLogin", "tLogin", login, "tPassword", password);
        }

        private static string Uid(Browser b)
        {
            // The portal's own cookie holds uid=<encrypted ID>. Without the cookie the result is
            // null, and after sign-out it is an empty string.
            Cookie c = b.Cookies.GetCookies(b.Url)["GpsLocator"];
            return c == null ? null : c.Value.Replace("uid=", "");
        }

        internal static XElement Soap(string service, string ns, string method, string parameters, CookieContainer session = null, HttpStatusCode status = HttpStatusCode.OK)
        {
            // The parameters are inserted as raw XML, so callers pass element markup and must
            // escape any text themselves.
            string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + "<" + method + " xmlns=\"" + ns + "\">" + parameters + "</" + method + "></soap:Body></soap:Envelope>";
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, new Uri(new Uri(ConfigurationManager.AppSettings["PortalUrl"]), service));
            request.Content = new StringContent(envelope, Encoding.UTF8, "text/xml");
            request.Headers.Add("SOAPAction", "\"" + (ns.EndsWith("/") ? ns : ns + "/") + method + "\"");
            // Without a session, each call gets its own empty container and so runs without any
            // login.
            HttpResponseMessage response = new HttpClient(new HttpClientHandler { CookieContainer = session ?? new CookieContainer() }).SendAsync(request).Result;
            Assert.Equal(status, response.StatusCode);
            // The body is parsed even for an expected 500, which then holds the SOAP fault. The
            // caller receives the Envelope root, so .Value is all of its text.
            return XElement.Parse(response.Content.ReadAsStringAsync().Result);
        }

        /// <summary>Stores a fix through /gps.asmx as the client does: CheckLogin, then SaveCoordinates in that session.</summary>
        internal static void SaveFix(string position, DateTime date, string login = "tracker")
        {
            CookieContainer session = new CookieContainer();
            // The password is the login itself. The ID that CheckLogin returns is passed as
            // userID, and the shared session carries the login to SaveCoordinates.
            string id = Soap("gps.asmx", "http://tempuri.org/", "CheckLogin", "<name>" + login + "</name><pass>" + login + "</pass>", session).Value;
            // The date uses the sortable "s" format, ISO 8601 without an offset.
            Soap("gps.asmx", "http://tempuri.org/", "SaveCoordinates", "<coordinates>" + position + "</coordinates><date>" + date.ToString("s") + "</date><userID>" + id + "</userID><roadID>0</roadID>", session);
        }

        private static int AddUser(string login, string rights)
        {
            // The password is derived from the login, so callers can sign in as the new user. The
            // ID is read back by logging in.
            App.UserAdd(new User { Login = login, Password = "pw-" + login, UserType = "A", FirstName = "F", LastName = login, UserRights = rights, UID = 1 });
            return (int)App.Login(login, "pw-" + login, "A").Tables[0].Rows[0]["UserID"];
        }

        [Fact]
        public void P1_SignInSetsTheCookieAndGoesToTheDefaultTab_AWrongOneIsRefused()
        {
            Browser wrong = SignIn("admin", "bad");
            // A refused sign-in stays on the login page with the error text, and the user log
            // records it as Failed.
            Assert.EndsWith("/Login.aspx", wrong.Path);
            Assert.Equal("Neplatný login nebo heslo!", wrong.Text("lError"));
            Assert.Equal("Failed", DatabaseTests.Query("uspApp_UserLog").Rows[0]["Result"]);

            Browser b = SignIn();
            Assert.EndsWith("/Portal/Default.aspx", b.Path);
            // The cookie's uid decrypts to 1, the admin's user ID.
            Assert.Equal("1", Security.DecryptParam(Uid(b)));
            Assert.Contains("Admin Administrator", b.Html);
            Assert.Equal("Success", DatabaseTests.Query("uspApp_UserLog").Rows[0]["Result"]);

            // The tracker user's default tab differs from the admin's.
            Assert.EndsWith("/Home.aspx", SignIn("tracker", "tracker").Path);
        }

        [Fact]
        public void P2_SignOutClearsTheCookieAndTheSession()
        {
            // Each page is tried on its own signed-in Browser. Both must drop the cookie's value
            // and send the user to the login page.
            foreach (string page in new[] { "Logout.aspx", "Default.aspx" })
            {
                Browser b = SignIn();
                b.Get(page);
                Assert.EndsWith("/Login.aspx", b.Path);
                Assert.Equal("", Uid(b));
                // After sign-out the portal itself is refused, so the server session is gone too,
                // not just the cookie.
                Assert.EndsWith("/Login.aspx", b.Get("Portal/Default.aspx").Path);
            }
        }

        [Fact]
        public void P3_AccessNeedsTheCookieAndTheRight_ALostSessionComesBack()
        {
            Assert.EndsWith("/Login.aspx", new Browser().Get("App/Users.aspx").Path);
            Assert.EndsWith("/AccessDenied.aspx", SignIn("tracker", "tracker").Get("App/Users.aspx").Path);

            // Only the GpsLocator cookie, no session: rights, name and user ID come back from it.
            Browser signedIn = SignIn("tracker", "tracker");
            Browser fresh = new Browser();
            // Only the copied cookie is sent. With no session cookie, the page has to rebuild the
            // user from the cookie's uid.
            fresh.Cookies.Add(fresh.Root, new Cookie("GpsLocator", "uid=" + Uid(signedIn)));
            fresh.Get("GpsTrack/gpstrack.aspx");
            Assert.EndsWith("/GpsTrack/gpstrack.aspx", fresh.Path);
            Assert.Equal(HttpStatusCode.OK, fresh.Status);
            Assert.Contains("Tracker Demo", fresh.Html);
        }

        [Fact]
        public void P4_MenusShowPermittedTabsTheSelectedSectionAndItsLinks()
        {
            Browser b = SignIn("tracker", "tracker").Get("GpsTrack/gpstrack.aspx");
            // The tracker's selected tab is a link. Admin is rendered as a plain disabled cell,
            // because the tracker lacks that right.
            Assert.Contains("class=\"tdTopTabSelected\" style=\"width:70px;\"><a href=\"\" class=\"aTopTabSelected\">GpsTrack</a>", b.Html);
            Assert.Contains("<td class=\"tdTopTabDis\" style=\"width:60px;\">Admin</td>", b.Html);
            Assert.Contains("class=\"aTMenu\">Trasa</a>", b.Html);
            Assert.Contains("<td>Tracker Demo</td>", b.Html);
            Assert.Contains("Logout.aspx\">Odhlásit</a>", b.Html);
            Assert.Contains("class=\"aBBMenu\">Uk&#225;zky</a>", b.Html);
            Assert.DoesNotContain("class=\"aBBMenu\">Admin</a>", b.Html);
            Assert.DoesNotContain("class=\"aTMenu\">Uživatel", b.Html);

            Browser bug = SignIn().Get("Bug/Default.aspx");
            Assert.Matches("<title>\\s*Report a problem\\s*</title>", bug.Html);
            Assert.Contains("name=\"description\" content=\"Report a problem from ", bug.Html);
            Assert.Equal("Report a problem", bug.Text("hHeading"));
            // Text gives null here, so the default portal page has no hHeading element.
            Assert.Null(SignIn().Get("Portal/Default.aspx").Text("hHeading"));
        }

        [Fact]
        public void P5_UsersArePagedWithALinkToANewUser()
        {
            // Random suffixes keep the logins unique across runs, since a duplicate login is
            // refused. Eleven more users make the list long enough for a second page.
            for (int i = 0; i < 11; i++) AddUser("pg-user-" + i + "-" + Guid.NewGuid().ToString("N").Substring(0, 6), "Portal.Doc");
            Browser b = SignIn().Get("App/Users.aspx");
            Assert.Contains("<a href=\"UserEdit.aspx\">Nový uživatel</a>", b.Html);
            Assert.Contains(">Administrator<", b.Html);
            // Raises the grid's paging command for page 2.
            b.PostBack("dg", "Page$2");
            Assert.DoesNotContain(">Administrator<", b.Html);
            Assert.Contains("<td>11</td>", b.Html);
        }

        [Fact]
        public void P6_AdminCreatesEditsAndDeletesAUser_NoRightsIsRefused()
        {
            Browser b = SignIn().Get("App/UserEdit.aspx");
            string[] form = { "tLogin", "p6-user", "tPassword", "p6-pass", "tPwdRetyped", "p6-pass", "tFirstName", "Petr", "tLastName", "Šestý", "tEmailAddr", "p6@localhost", "ddlTabs", "7" };
            // The form values come as field name and value pairs. Without cbFunctions the user is
            // refused and no account is created.
            b.Post("btnOK", form);
            Assert.Equal("(!) Nejsou zvolené žádné práva!", b.Text("lError"));
            Assert.Equal(0, App.Login("p6-user", "p6-pass", "A").Tables[0].Rows.Count);

            // The rights are posted as one comma-joined value. ddlTabs 7 becomes the stored
            // DefaultTabID.
            b.Post("btnOK", form.Concat(new[] { "cbFunctions", "Portal.Doc,Portal.Bug" }).ToArray());
            Assert.EndsWith("/App/Users.aspx", b.Path);
            int id = (int)App.Login("p6-user", "p6-pass", "A").Tables[0].Rows[0]["UserID"];
            Assert.Equal(new[] { "Portal.Bug", "Portal.Doc" }, App.UserRights(id).ToArray());
            Assert.Equal(7, (int)App.UserDetail(id).Tables[0].Rows[0]["DefaultTabID"]);

            b.Get("App/UserEdit.aspx?id=" + id);
            Assert.Equal("p6-user", b.Value("tLogin"));
            Assert.Equal("Šestý", b.Value("tLastName"));
            Assert.Contains("checked=\"checked\" name=\"cbFunctions\" value=\"Portal.Doc\"", b.Html);
            // Empty password fields keep the old password, and the posted rights replace the old
            // set.
            b.Post("btnOK", "tPassword", "", "tPwdRetyped", "", "tFirstName", "Pavel", "cbFunctions", "Portal.Doc");
            Assert.Equal("Pavel", App.UserDetail(id).Tables[0].Rows[0]["FirstName"]);
            Assert.Equal(1, App.Login("p6-user", "p6-pass", "A").Tables[0].Rows.Count);
            Assert.Equal(new[] { "Portal.Doc" }, App.UserRights(id).ToArray());

            // Only the users list's link, with this session's token, deletes; a visitor's link to the other page does not.
            new Browser().Get("UserEdit.aspx?id=" + id + "&action=delete");
            // This request has no token, so the user must still exist afterwards.
            b.Get("App/UserEdit.aspx?id=" + id + "&action=delete");
            Assert.Equal(1, App.UserDetail(id).Tables[0].Rows.Count);
            // The token comes from the delete link on the users list in this same session. \w+
            // stops at the end of the query value.
            string token = System.Text.RegularExpressions.Regex.Match(b.Get("App/Users.aspx").Html, "action=delete&amp;token=(\\w+)").Groups[1].Value;
            b.Get("App/UserEdit.aspx?id=" + id + "&action=delete&token=" + token);
            Assert.EndsWith("/App/Users.aspx", b.Path);
            Assert.Equal(0, App.UserDetail(id).Tables[0].Rows.Count);
        }

        /// <summary>
        /// The root UserEdit page creates users behind an authorization code. A wrong code shows
        /// the error and stores nothing.
        /// </summary>
        [Fact]
        public void P7_NewUserBehindTheAuthorizationCode_AWrongCodeIsRefused()
        {
            Browser b = SignIn().Get("UserEdit.aspx");
            Assert.Equal("Vložit", b.Value("btnOK"));
            b.Post("btnOK", "tbCode", "wrong", "tLogin", "p7-user", "tPassword", "p7-pass", "tPwdRetyped", "p7-pass");
            Assert.Equal("(!) Špatný autorizační kód!", b.Text("lError"));
            Assert.Equal(0, App.Login("p7-user", "p7-pass", "A").Tables[0].Rows.Count);
        }

        [Fact]
        public void P8_FunctionsArePagedWithAButtonToANewOne()
        {
            Browser b = SignIn().Get("App/Functions.aspx");
            Assert.Contains("Function.aspx?ID=Admin.App.Users", b.Html);
            Assert.DoesNotContain("Function.aspx?ID=Portal.GpsTrack", b.Html);
            // Raises the grid's paging command for page 2. The two functions sit on different
            // pages.
            b.PostBack("gvMain", "Page$2");
            Assert.Contains("Function.aspx?ID=Portal.GpsTrack", b.Html);
            Assert.DoesNotContain("Function.aspx?ID=Admin.App.Users", b.Html);
            b.Post("btnNewFunction");
            Assert.EndsWith("/App/Function.aspx", b.Path);
        }

        [Fact]
        public void P9_FunctionIsSavedAndEdited_NameWithoutUrlIsRefused()
        {
            Browser b = SignIn().Get("App/Function.aspx");
            // A name with an empty URL is refused. The (!) prefix marks the error, and no function
            // row is created.
            b.Post("btnSave", "tbFunctionID", "Portal.P9", "ddlSection", "Portal", "tbName", "P9 link", "tbUrl", "");
            Assert.Contains("(!)", b.Text("lblError"));
            Assert.Null(App.Function("Portal.P9"));

            // The empty sequence is stored as 1. The category value 7 becomes TabID, and the new
            // function is active.
            b.Post("btnSave", "tbFunctionID", "Portal.P9", "ddlSection", "Portal", "tbName", "P9 link", "tbUrl", "Doc/Default.aspx", "tbSequence", "", "ddlCategory", "7");
            Assert.EndsWith("/App/Functions.aspx", b.Path);
            DataRow row = App.Function("Portal.P9");
            Assert.Equal(1, (int)row["Sequence"]);
            Assert.Equal(7, (int)row["TabID"]);
            Assert.Equal(1, (int)row["Active"]);

            b.Get("App/Function.aspx?ID=Portal.P9");
            Assert.Equal("P9 link", b.Value("tbName"));
            Assert.Contains("<option selected=\"selected\" value=\"Portal\">", b.Html);
            // A null value for chbActive leaves the checkbox unposted, so the function becomes
            // inactive. The empty URL is stored as DBNull.
            b.Post("btnSave", "tbName", "", "tbUrl", "", "chbActive", null);
            row = App.Function("Portal.P9");
            Assert.Equal(DBNull.Value, row["URL"]);
            Assert.Equal(0, (int)row["Active"]);
        }

        [Fact]
        public void P10_DeletesAllStoredPositions()
        {
            // A fix is stored first so that the delete has something to remove.
            SaveFix("1.5 2.5", DateTime.Now, "admin");
            Assert.EndsWith("/AccessDenied.aspx", SignIn("tracker", "tracker").Get("App/App.aspx").Path);
            Browser b = SignIn().Get("App/App.aspx");
            b.PostBack("lbtnDelete");
            Assert.Equal(0, GpsConections.ActualPosition().Rows.Count);
        }

        [Fact]
        public void P11_LogsAreListedNewestFirst()
        {
            string older = "P11 older " + Guid.NewGuid(), newer = "P11 newer " + Guid.NewGuid();
            Log.Write(older);
            Log.Write(newer);
            SignIn("admin", "wrong");
            Browser b = SignIn();
            b.Get("App/AppLog.aspx");
            // InRange needs the newer message to be found (index at least 0) and to come before
            // the older one. If the older one is missing, its index is -1 and the range check
            // fails.
            Assert.InRange(b.Html.IndexOf(newer), 0, b.Html.IndexOf(older));
            b.Get("App/UserLog.aspx");
            // The failed and the successful sign-ins just made must be listed success first,
            // newest first.
            Assert.InRange(b.Html.IndexOf("<td>Success</td>"), 0, b.Html.IndexOf("<td>Failed</td>"));
            Assert.EndsWith("/AccessDenied.aspx", SignIn("tracker", "tracker").Get("App/AppLog.aspx").Path);
        }

        [Fact]
        public void P12_GpsTrackShowsTheLatestPositionAndTheUsersTrack()
        {
            // Emptied first, so the page shows only these two fixes, one minute apart.
            GpsConections.DeletePositions();
            SaveFix("48.1 17.1", DateTime.Now.AddMinutes(-1));
            SaveFix("48.2 17.2", DateTime.Now);
            Browser b = SignIn("tracker", "tracker").Get("GpsTrack/Default.aspx");
            Assert.Contains("gpstrack.aspx", b.Html);
            b.Get("GpsTrack/gpstrack.aspx");
            // The map link queries the latest fix, with the space in the position encoded as +.
            Assert.Contains("href=\"http://maps.google.cz/maps?f=q&amp;source=s_q&amp;hl=cs&amp;geocode=&amp;q=48.2+17.2\"", b.Html);
            // The trace lists fixes oldest first as lat,lon lines separated by newlines.
            Assert.EndsWith("48.1,17.1\n48.2,17.2", b.Text("tracedata"));
            string other = "p12-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            AddUser(other, "Portal.Doc");
            // A user with only Portal.Doc is refused the tracking page.
            Assert.EndsWith("/AccessDenied.aspx", SignIn(other, "pw-" + other).Get("GpsTrack/gpstrack.aspx").Path);
        }

        [Fact]
        public void P13_ExamplesGoOnToTheMapOfUser2()
        {
            GpsConections.DeletePositions();
            SaveFix("47.5 19.5", DateTime.Now);
            Browser b = SignIn().Get("Ukazky/Default.aspx");
            // The examples section redirects straight to its map page, which shows the single fix
            // saved above.
            Assert.EndsWith("/Ukazky/Map.aspx", b.Path);
            Assert.Contains("q=47.5+19.5\"", b.Html);
            Assert.EndsWith("47.5,19.5", b.Text("tracedata"));
            Assert.Contains("class=\"aTopTabSelected\">Uk&#225;zky</a>", b.Html);
        }

        [Fact]
        public void P14_SectionPagesCheckTheirRightAndSelectTheirTab()
        {
            // Each entry is a page path and the text its selected top tab must show.
            string[][] pages =
            {
                new[] { "Portal/Default.aspx", "Portal" }, new[] { "Doc/Default.aspx", "Dokumentace" },
                new[] { "Download/Default.aspx", "Download" }, new[] { "News/Default.aspx", "News" },
                new[] { "News/Articles.aspx", "News" }, new[] { "News/Newsletter.aspx", "News" },
                new[] { "News/Polls.aspx", "News" }, new[] { "Stats/Default.aspx", "Stats" },
                new[] { "Stats/ArticleViews.aspx", "Stats" }, new[] { "Stats/WebTraffic.aspx", "Stats" },
            };
            Browser admin = SignIn();
            Browser tracker = SignIn("tracker", "tracker");
            foreach (string[] page in pages)
            {
                admin.Get(page[0]);
                Assert.EndsWith("/" + page[0], admin.Path);
                Assert.Contains("class=\"aTopTabSelected\">" + page[1] + "</a>", admin.Html);
                // The tracker lacks the right for every one of these sections.
                Assert.EndsWith("/AccessDenied.aspx", tracker.Get(page[0]).Path);
            }
        }

        [Fact]
        public void P15_TrackingServiceChecksLoginsAndStoresFixesAndRoads()
        {
            const string ns = "http://tempuri.org/";
            CookieContainer session = new CookieContainer();
            string fix = "<coordinates>46.1 15.1</coordinates><date>2026-01-01T12:00:00</date><userID>2</userID><roadID>0</roadID>";
            GpsConections.DeletePositions();
            // A wrong password returns 0, and the session stays without a login, so the fix that
            // follows is refused with a fault and nothing is stored.
            Assert.Equal("0", Soap("gps.asmx", ns, "CheckLogin", "<name>tracker</name><pass>wrong</pass>", session).Value);
            Soap("gps.asmx", ns, "SaveCoordinates", fix, session, HttpStatusCode.InternalServerError);
            Assert.Equal(0, GpsConections.ActualPosition().Rows.Count);

            // The tracker's user ID, which the fix already names as userID 2.
            Assert.Equal("2", Soap("gps.asmx", ns, "CheckLogin", "<name>tracker</name><pass>tracker</pass>", session).Value);
            Soap("gps.asmx", ns, "SaveCoordinates", fix, session);
            Assert.Equal("46.1 15.1", GpsConections.ActualPosition().Rows[0]["Position"]);

            // The random suffix makes the road findable among roads from earlier runs.
            string road = "Brno " + Guid.NewGuid().ToString("N").Substring(0, 6);
            Soap("gps.asmx", ns, "AddRoad", "<userID>2</userID><destination>" + road + "</destination>", session);
            Assert.Contains(road, Soap("gps.asmx", ns, "GetRoads", "<userID>2</userID>", session).ToString());
            // Another user's roads are neither listed nor added to.
            Soap("gps.asmx", ns, "GetRoads", "<userID>1</userID>", session, HttpStatusCode.InternalServerError);
            Soap("gps.asmx", ns, "AddRoad", "<userID>1</userID><destination>" + road + "</destination>", session, HttpStatusCode.InternalServerError);

            // A fix or road that the database refuses is logged and reported to the caller.
            Soap("gps.asmx", ns, "AddRoad", "<userID>2</userID><destination>" + new string('x', 300) + "</destination>", session, HttpStatusCode.InternalServerError);
            // The newest log row holds the database's error for the 300-character destination.
            Assert.Contains("Data too long", DatabaseTests.Query("uspCom_Log").Rows[0]["Message"].ToString());
            Soap("gps.asmx", ns, "SaveCoordinates", fix.Replace("46.1 15.1", new string('9', 300)), session, HttpStatusCode.InternalServerError);
        }

        [Fact]
        public void P16_FileServiceListsTheSiteSkippingSvnFolders()
        {
            // Five levels up from the test output folder is the repository root, where the site's
            // Web folder lives.
            string web = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../Web"));
            // A folder whose name ends in .svn must be skipped, so the file inside it must not be
            // listed.
            Directory.CreateDirectory(Path.Combine(web, "p16.svn"));
            File.WriteAllText(Path.Combine(web, "p16.svn", "hidden.txt"), "hidden");
            try
            {
                // The service returns rows named Table1. The column names are XML-encoded, with a
                // space as _x0020_. Keys are paths relative to the site with backslashes.
                var files = Soap("Service1.asmx", "localhost", "GetFiles", "").Descendants("Table1")
                    .ToDictionary(t => t.Element("jmeno_x0020_souboru").Value, t => t.Element("velikost").Value);
                // The listed size must equal the file's length on disk, as a string.
                Assert.Equal(new FileInfo(Path.Combine(web, "Images", "User.gif")).Length.ToString(), files["\\Images\\User.gif"]);
                Assert.Contains("\\App\\Users.aspx", files.Keys);
                Assert.DoesNotContain(files.Keys, f => f.Contains("hidden.txt"));
            }
            finally
            {
                // Removed even when an assertion fails, so the next run starts without the folder.
                Directory.Delete(Path.Combine(web, "p16.svn"), true);
            }
        }
    }
}
