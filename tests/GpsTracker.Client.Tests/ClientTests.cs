/*
 * Tests that drive the tracking client's forms and check the results, either in the client's
 * working folder or through the portal's pages read with Browser. FormHost runs each form on an
 * STA thread of its own and marshals every click and read onto it. Private fields and the static
 * members of gps2.User and the service proxy are reached by reflection. Each test gets a fresh
 * temporary working folder with UserID reset to 0. Static state a test changes, such as
 * ServiceUrl, is put back in a finally block, because later tests share it.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using gps2;
using Xunit;

namespace GpsTracker.Tests
{
    /// <summary>Runs a form of the client on a UI thread of its own, as Program.Main does.</summary>
    internal sealed class FormHost : IDisposable
    {
        /// <summary>
        /// Assigned on the UI thread inside the lambda; the constructor waits for Shown before
        /// returning, so callers see it already set.
        /// </summary>
        public Form Form;
        public readonly Thread Thread;

        public FormHost(Func<Form> create)
        {
            // The constructor blocks on this event, so Invoke is never called before the form has
            // a handle and a running message loop.
            ManualResetEvent shown = new ManualResetEvent(false);
            // A background thread cannot keep the test process alive if a form never closes.
            Thread = new Thread(() =>
            {
                Form = create();
                Form.Shown += (s, e) => shown.Set();
                Application.Run(Form);
            }) { IsBackground = true };
            // Windows Forms needs a single-threaded apartment, and it must be set before Start.
            Thread.SetApartmentState(ApartmentState.STA);
            Thread.Start();
            // Waits up to 20 seconds, then fails the test.
            Assert.True(shown.WaitOne(20000), "the form did not show");
        }

        public T Do<T>(Func<T> f)
        {
            // Invoke runs the delegate on the form's UI thread and blocks until it returns; the
            // boxed result is cast back to T.
            return (T)Form.Invoke(f);
        }

        public void Do(Action a)
        {
            Form.Invoke(a);
        }

        /// <summary>
        /// Only fields declared on the runtime type itself are found, not private fields of its
        /// base classes; an unknown name gives a null FieldInfo, and GetValue then throws.
        /// </summary>
        public static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public object Field(string name)
        {
            return Field(Form, name);
        }

        public void Click(object owner, string menuItem)
        {
            // PerformClick runs on the UI thread, so the click's handlers have finished by the
            // time Click returns.
            Do(() => ((MenuItem)Field(owner, menuItem)).PerformClick());
        }

        /// <summary>A form that a click opened on this UI thread.</summary>
        public T Opened<T>() where T : Form
        {
            // LastOrDefault picks the most recently opened form of that type, or null if none is
            // open.
            return Do(() => Application.OpenForms.OfType<T>().LastOrDefault());
        }

        public void Dispose()
        {
            // Skipped when the message loop has already ended, as after miExit in C7. Close may
            // throw on a form that is already disposed, which is ignored, and the join waits at
            // most 5 seconds.
            if (Thread.IsAlive)
            {
                try { Do(() => Form.Close()); } catch (Exception) { }
                Thread.Join(5000);
            }
        }
    }

    /// <summary>
    /// The tracking client's jobs (C1-C7) on Xvfb against the started portal; what reached the
    /// portal is read from its pages.
    /// </summary>
    public class ClientTests : IDisposable
    {
        // Read before the client's first SOAP call, after which Mono no longer sees the settings.
        private static readonly string PortalUrl = ConfigurationManager.AppSettings["PortalUrl"];
        /// <summary>
        /// Click reads the track file named by this setting from the test assembly's base
        /// directory, not from the per-test folder.
        /// </summary>
        private static readonly string TrackFile = ConfigurationManager.AppSettings["GpsTrackFile"];
        /// <summary>
        /// A private static field of the service proxy; tests swap it to make the service
        /// unreachable and then restore it.
        /// </summary>
        private static readonly FieldInfo ServiceUrl = typeof(gps2.cz.lornenor.gps.Service1).GetField("ServiceUrl", BindingFlags.NonPublic | BindingFlags.Static);

        static ClientTests()
        {
            // An explicit static constructor: the settings above are read before the first test.
        }

        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own uniquely named
        /// folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "gps2-test-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Static properties on the internal type gps2.User, so they are read and written with a
        /// null target.
        /// </summary>
        private static readonly PropertyInfo UserID = typeof(GPSmonitor).Assembly.GetType("gps2.User").GetProperty("UserID");
        private static readonly PropertyInfo ActiveRoad = typeof(GPSmonitor).Assembly.GetType("gps2.User").GetProperty("ActiveRoad");

        /// <summary>
        /// Field initializers run before the constructor body, so this captures the directory from
        /// before the switch below.
        /// </summary>
        private readonly string home = Environment.CurrentDirectory;

        /// <summary>The client writes into its working folder: each test gets an empty one.</summary>
        public ClientTests()
        {
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
            // 0 is the signed-out state; C2 expects it both after a failed sign-in and after
            // choosing offline.
            UserID.SetValue(null, 0);
        }

        public void Dispose()
        {
            // The original directory is restored first, so the folder being deleted is no longer
            // the current one.
            Environment.CurrentDirectory = home;
            Directory.Delete(folder, true);
        }

        private static void WriteTrack(params string[] fixes)
        {
            // Each argument becomes one line of the track file.
            File.WriteAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, TrackFile), fixes);
        }

        private static Browser SignIn(string login, string password)
        {
            // A new Browser, and so an empty cookie container, for each sign-in: a GET of the
            // login page, then a post of its form with the button and the two fields, whose short
            // names FieldName resolves.
            return new Browser(PortalUrl).Get("Login.aspx").Post("btnLogin", "tLogin", login, "tPassword", password);
        }

        /// <summary>Admin > Aplikace: deletes every stored position.</summary>
        private static void DeletePositions()
        {
            SignIn("admin", "admin").Get("App/App.aspx").PostBack("lbtnDelete");
        }

        /// <summary>User 2's track as the portal's GpsTrack page shows it.</summary>
        private static string Track()
        {
            return SignIn("tracker", "tracker").Get("GpsTrack/gpstrack.aspx").Text("tracedata");
        }

        private static void Until(Func<bool> condition, int seconds = 10)
        {
            // The condition is checked every 100 ms, and the assertion fails once the deadline has
            // passed; it is always checked at least once.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(100);
            }
        }

        private static bool Opened(FormHost host)
        {
            // Read from the test thread, not through Invoke.
            return ((GPSlib.Gps)host.Field("gps")).Opened;
        }

        /// <summary>Starts the monitor with Cesta ticked and the ten seconds since the last send gone.</summary>
        private static FormHost Tracking()
        {
            // The order matters: Cesta is ticked and LastSend backdated by 11 seconds before
            // Start, so the first fix already counts as more than ten seconds after the last send.
            FormHost host = new FormHost(() => new GPSmonitor());
            host.Do(() => ((CheckBox)host.Field("cbSend")).Checked = true);
            host.Do(() => typeof(GPSmonitor).GetField("LastSend", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(host.Form, DateTime.Now.AddSeconds(-11)));
            host.Click(host.Form, "miGpsStart");
            return host;
        }

        [Fact]
        public void C1_GpsStartShowsFixesAndSatellites_StopClosesTheDevice()
        {
            // The wait ends once the second fix's longitude appears, formatted with the current
            // culture's separator: 14.2 shows as "14,2" in a comma culture.
            WriteTrack("50.1 14.1 5 8", "50.2 14.2 5 8");
            using (FormHost host = new FormHost(() => new GPSmonitor()))
            {
                host.Click(host.Form, "miGpsStart");
                Assert.True(Opened(host));
                Label position = (Label)host.Field("lblPosition");
                Until(() => host.Do(() => position.Text).Contains("14" + System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + "2"));
                Assert.Contains("Satellite Count:\n   5/8 (5)", host.Do(() => position.Text));

                host.Click(host.Form, "miGpsStop");
                // Stop must close the device and enable Start again.
                Assert.False(Opened(host));
                Assert.True(host.Do(() => ((MenuItem)host.Field("miGpsStart")).Enabled));
            }
        }

        [Fact]
        public void C2_LoginKeepsTheUserId_WrongPasswordShowsTheError_OfflineIsUserZero()
        {
            using (FormHost host = new FormHost(() => new GPSmonitor()))
            {
                host.Click(host.Form, "miLogin");
                Login login = host.Opened<Login>();
                host.Do(() => { ((TextBox)FormHost.Field(login, "tbUser")).Text = "tracker"; ((TextBox)FormHost.Field(login, "tbPass")).Text = "wrong"; });
                host.Click(login, "miLogin");
                Assert.Equal("Špatné uživatelské jméno nebo heslo", host.Do(() => ((Label)FormHost.Field(login, "lblError")).Text));
                // A wrong password leaves the user signed out.
                Assert.Equal(0, UserID.GetValue(null));

                host.Do(() => ((TextBox)FormHost.Field(login, "tbPass")).Text = "tracker");
                host.Click(login, "miLogin");
                // A correct password stores the account's id, 2, the same user whose track Track
                // reads.
                Assert.Equal(2, UserID.GetValue(null));
                Assert.True(host.Do(() => login.IsDisposed || !login.Visible));

                host.Click(host.Form, "miLogin");
                // Choosing offline resets UserID to 0.
                host.Click(host.Opened<Login>(), "miOffline");
                Assert.Equal(0, UserID.GetValue(null));

                // The service down: the error is shown and the user may try again.
                object url = ServiceUrl.GetValue(null);
                // Points the proxy at an address the test treats as down. The finally block
                // restores it, because ServiceUrl is static and later tests need the portal.
                ServiceUrl.SetValue(null, "http://127.0.0.1:9/gps.asmx");
                try
                {
                    host.Click(host.Form, "miLogin");
                    login = host.Opened<Login>();
                    host.Click(login, "miLogin");
                    Assert.Equal("Server není dostupný", host.Do(() => ((Label)FormHost.Field(login, "lblError")).Text));
                    // The user field stays enabled, so the user can try again.
                    Assert.True(host.Do(() => ((TextBox)FormHost.Field(login, "tbUser")).Enabled));
                }
                finally
                {
                    ServiceUrl.SetValue(null, url);
                }
            }
        }

        [Fact]
        public void C3_SignedInFixesAreSentAtMostEveryTenSeconds_AFailedSendIsLogged()
        {
            // Clears stored positions, so Track shows only what this test sends.
            DeletePositions();
            // Signs in through the proxy rather than the form; CheckLogin's result becomes UserID.
            UserID.SetValue(null, new gps2.cz.lornenor.gps.Service1().CheckLogin("tracker", "tracker"));
            // Four fixes are written, but only the first is expected at the portal, because the
            // rest come within ten seconds of that send.
            WriteTrack("49.1 16.1", "49.2 16.2", "49.3 16.3", "49.4 16.4");
            using (FormHost host = Tracking())
            {
                Until(() => Track() != "");
                // Gives any later fix time to reach the portal before the exact comparison.
                Thread.Sleep(1500);
                Assert.Equal("49.1,16.1", Track());
            }

            object url = ServiceUrl.GetValue(null);
            ServiceUrl.SetValue(null, "http://127.0.0.1:9/gps.asmx");
            try
            {
                // A fresh monitor against the unreachable service; the failed send must leave a
                // WebException in the log file in the working folder.
                using (FormHost host = Tracking())
                    Until(() => File.Exists("GpsTrackerLogs.txt") && File.ReadAllText("GpsTrackerLogs.txt").Contains("WebException"));
            }
            finally
            {
                ServiceUrl.SetValue(null, url);
            }
        }

        [Fact]
        public void C4_OfflineFixesAreAppendedToTrackerTxt()
        {
            // UserID is 0 from the constructor, so the client stores fixes locally. One record is
            // a coordinate line followed by a time line, and the ten-second gate lets only the
            // first fix through: two lines.
            WriteTrack("48.5 17.5", "48.6 17.6");
            using (FormHost host = Tracking())
            {
                Until(() => File.Exists("tracker.txt") && File.ReadAllLines("tracker.txt").Length == 2);
                // After a pause the file must still hold two lines, so no second record was
                // appended.
                Thread.Sleep(1000);
                string[] lines = File.ReadAllLines("tracker.txt");
                Assert.Equal(2, lines.Length);
                Assert.Equal("48.5 17.5", lines[0]);
                // The time line must parse as a time within the last minute.
                Assert.InRange(Convert.ToDateTime(lines[1]), DateTime.Now.AddMinutes(-1), DateTime.Now);
            }
        }

        [Fact]
        public void C5_UploadSendsTrackerTxtWithItsTimes_OfflineItIsDisabled()
        {
            using (FormHost host = new FormHost(() => new GPSmonitor()))
            {
                host.Click(host.Form, "miUpload");
                Upload offline = host.Opened<Upload>();
                // Signed out, the Upload form disables its upload item and shows the error.
                Assert.False(host.Do(() => ((MenuItem)FormHost.Field(offline, "miUpload")).Enabled));
                Assert.Equal("Nejste přihlášen.", host.Do(() => ((Label)FormHost.Field(offline, "lblError")).Text));

                DeletePositions();
                // The later record first: the portal orders a track by the times sent with it.
                DateTime first = new DateTime(2026, 3, 1, 8, 0, 0), second = first.AddSeconds(10);
                UserID.SetValue(null, new gps2.cz.lornenor.gps.Service1().CheckLogin("tracker", "tracker"));
                host.Click(host.Form, "miUpload");
                Upload upload = host.Opened<Upload>();
                // The fresh working folder has no tracker.txt yet, so nothing is counted.
                host.Click(upload, "miUpload");
                Assert.Equal("dobre: 0 spatne: 0", host.Do(() => ((Label)FormHost.Field(upload, "lblError")).Text));
                // The same pair layout as C4 (coordinates, then time), with the later record
                // written first.
                File.WriteAllLines("tracker.txt", new[] { "45.2 13.2", second.ToString(), "45.1 13.1", first.ToString() });
                host.Click(upload, "miUpload");
                Assert.Equal("dobre: 2 spatne: 0", host.Do(() => ((Label)FormHost.Field(upload, "lblError")).Text));
                // The portal lists the track in time order, not in file order.
                Assert.Equal("45.1,13.1\n45.2,13.2", Track());
            }
        }

        [Fact]
        public void C6_RoadsAreListedAddedAndChosen()
        {
            using (FormHost host = new FormHost(() => new GPSmonitor()))
            {
                host.Click(host.Form, "miRoads");
                Road offline = host.Opened<Road>();
                // Signed out, the roads form shows the error.
                Assert.Equal("Nejste přihlášen.", host.Do(() => ((Label)FormHost.Field(offline, "lblError")).Text));

                UserID.SetValue(null, new gps2.cz.lornenor.gps.Service1().CheckLogin("tracker", "tracker"));
                // A random suffix keeps the destination unique in the shared database, so Single
                // below finds exactly one row.
                string destination = "C6 " + Guid.NewGuid().ToString("N").Substring(0, 6);
                host.Click(host.Form, "miRoads");
                Road road = host.Opened<Road>();
                host.Do(() => ((TextBox)FormHost.Field(road, "tbCil")).Text = destination);
                host.Click(road, "miAddRoad");
                ListBox roads = (ListBox)FormHost.Field(road, "lbRoads");
                // The list's items are read and the row selected on the UI thread; the row's
                // RoadID is returned for the check.
                int id = host.Do(() =>
                {
                    DataRowView row = roads.Items.Cast<DataRowView>().Single(r => (string)r["Cil"] == destination);
                    roads.SelectedItem = row;
                    return Convert.ToInt32(row["RoadID"]);
                });
                host.Click(road, "miSelect");
                // Choosing the road stores its id as the active road.
                Assert.Equal(id, ActiveRoad.GetValue(null));
            }
        }

        [Fact]
        public void C7_ExitAndClosingTheWindowCloseTheDevice()
        {
            WriteTrack("50.1 14.1");
            using (FormHost host = new FormHost(() => new GPSmonitor()))
            {
                host.Click(host.Form, "miGpsStart");
                // Captured before closing, so the device can still be checked after the form is
                // gone.
                GPSlib.Gps gps = (GPSlib.Gps)host.Field("gps");
                host.Do(() => host.Form.Close());
                Assert.False(gps.Opened);
            }
            using (FormHost host = new FormHost(() => new GPSmonitor()))
            {
                host.Click(host.Form, "miGpsStart");
                GPSlib.Gps gps = (GPSlib.Gps)host.Field("gps");
                host.Click(host.Form, "miExit");
                // miExit must end the message loop; Dispose then finds the thread dead and skips
                // Close.
                Assert.True(host.Thread.Join(5000), "the message loop did not end");
                Assert.False(gps.Opened);
            }
        }
    }
}
