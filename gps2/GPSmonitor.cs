/*
 * Shows live GPS fixes and records each new position on the remote service when a user is logged
 * in, or in tracker.txt otherwise. The receiver's events store the new position or device state
 * and run UpdateData on the form's thread through Invoke. UpdateData redraws the text and derives
 * actualPosition. It records that position only if it differs from lastPosition, the Cesta box is
 * ticked and ten seconds have passed since the last successful record.
 */
using GPSlib;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace gps2
{
	public class GPSmonitor : Form
	{
		private IContainer components;

		private MainMenu mainMenu1;

		private MenuItem miGPS;

		private MenuItem miMenu;

		private Label lblTitle;

		private Label lblPosition;

		private MenuItem miExit;

		private MenuItem miGpsStart;

		private MenuItem miGpsStop;

		private Label lblUser;

		private CheckBox cbSend;

		private CheckBox cbMonitor;

		private Label lblError;

		private Label lblID;

		private MenuItem miLogin;

		private MenuItem miUpload;

		private MenuItem miRoads;

		/// <summary>
		/// Set in Load before the receiver events are hooked, so Invoke never gets a null delegate.
		/// </summary>
		private EventHandler updateDataHandler;

		private GpsDeviceState device;

		/// <summary>
		/// Latest fix from LocationChanged; null until the first one arrives, which UpdateData
		/// checks before reading it.
		/// </summary>
		private GpsPosition position;

		private Gps gps = new Gps();

		/// <summary>
		/// Latest valid fix as latitude, a space, then longitude, with dot decimals; it keeps its
		/// old value when a fix lacks valid coordinates.
		/// </summary>
		private string actualPosition = string.Empty;

		private string lastPosition = string.Empty;

		private DateTime LastSend;

		public GPSmonitor()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			mainMenu1 = new System.Windows.Forms.MainMenu();
			miGPS = new System.Windows.Forms.MenuItem();
			miGpsStart = new System.Windows.Forms.MenuItem();
			miGpsStop = new System.Windows.Forms.MenuItem();
			miMenu = new System.Windows.Forms.MenuItem();
			miLogin = new System.Windows.Forms.MenuItem();
			miUpload = new System.Windows.Forms.MenuItem();
			miExit = new System.Windows.Forms.MenuItem();
			lblTitle = new System.Windows.Forms.Label();
			lblPosition = new System.Windows.Forms.Label();
			lblUser = new System.Windows.Forms.Label();
			cbSend = new System.Windows.Forms.CheckBox();
			cbMonitor = new System.Windows.Forms.CheckBox();
			lblError = new System.Windows.Forms.Label();
			lblID = new System.Windows.Forms.Label();
			miRoads = new System.Windows.Forms.MenuItem();
			base.SuspendLayout();
			mainMenu1.MenuItems.Add(miGPS);
			mainMenu1.MenuItems.Add(miMenu);
			miGPS.MenuItems.Add(miGpsStart);
			miGPS.MenuItems.Add(miGpsStop);
			miGPS.Text = "GPS";
			miGpsStart.Text = "Start";
			miGpsStart.Click += new System.EventHandler(miGpsStart_Click);
			miGpsStop.Text = "Stop";
			miGpsStop.Click += new System.EventHandler(miGpsStop_Click);
			miMenu.MenuItems.Add(miLogin);
			miMenu.MenuItems.Add(miUpload);
			miMenu.MenuItems.Add(miExit);
			miMenu.MenuItems.Add(miRoads);
			miMenu.Text = "Menu";
			miLogin.Text = "Login";
			miLogin.Click += new System.EventHandler(miLogin_Click);
			miUpload.Text = "Upload trasy (z offline modu)";
			miUpload.Click += new System.EventHandler(miUpload_Click);
			miExit.Text = "Exit";
			miExit.Click += new System.EventHandler(miExit_Click);
			lblTitle.Location = new System.Drawing.Point(3, 0);
			lblTitle.Name = "lblTitle";
			lblTitle.Size = new System.Drawing.Size(237, 30);
			lblTitle.Text = "GPS monitor (beta 1)";
			lblPosition.Location = new System.Drawing.Point(3, 124);
			lblPosition.Name = "lblPosition";
			lblPosition.Size = new System.Drawing.Size(207, 30);
			lblPosition.Text = "position";
			lblUser.Location = new System.Drawing.Point(3, 30);
			lblUser.Name = "lblUser";
			lblUser.Size = new System.Drawing.Size(85, 30);
			lblUser.Text = "User";
			cbSend.Location = new System.Drawing.Point(3, 65);
			cbSend.Name = "cbSend";
			cbSend.Size = new System.Drawing.Size(80, 30);
			cbSend.TabIndex = 4;
			cbSend.Text = "Cesta";
			cbMonitor.Location = new System.Drawing.Point(89, 65);
			cbMonitor.Name = "cbMonitor";
			cbMonitor.Size = new System.Drawing.Size(139, 30);
			cbMonitor.TabIndex = 5;
			cbMonitor.Text = "Monitorování";
			lblError.Location = new System.Drawing.Point(3, 94);
			lblError.Name = "lblError";
			lblError.Size = new System.Drawing.Size(207, 30);
			lblID.Location = new System.Drawing.Point(94, 30);
			lblID.Name = "lblID";
			lblID.Size = new System.Drawing.Size(82, 30);
			lblID.Text = "id";
			miRoads.Text = "Trasy";
			miRoads.Click += new System.EventHandler(miRoads_Click);
			base.AutoScaleDimensions = new System.Drawing.SizeF(131f, 131f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			base.AutoScroll = true;
			base.ClientSize = new System.Drawing.Size(240, 266);
			base.Controls.Add(lblID);
			base.Controls.Add(lblError);
			base.Controls.Add(cbMonitor);
			base.Controls.Add(cbSend);
			base.Controls.Add(lblUser);
			base.Controls.Add(lblPosition);
			base.Controls.Add(lblTitle);
			base.Menu = mainMenu1;
			base.Name = "GPSmonitor";
			Text = "GPSmonitor";
			base.Load += new System.EventHandler(GPSmonitor_Load);
			base.Closed += new System.EventHandler(GPSmonitor_Closed);
			base.ResumeLayout(false);
		}

		private void miExit_Click(object sender, EventArgs e)
		{
			if (gps.Opened)
			{
				gps.Close();
			}
			Application.Exit();
			Close();
		}

		private void GPSmonitor_Load(object sender, EventArgs e)
		{
			updateDataHandler = UpdateData;
			lblPosition.Text = "";
			lblPosition.Width = Screen.PrimaryScreen.WorkingArea.Width;
			lblPosition.Height = Screen.PrimaryScreen.WorkingArea.Height;
			gps.DeviceStateChanged += gps_DeviceStateChanged;
			gps.LocationChanged += gps_LocationChanged;
			LastSend = DateTime.Now;
		}

		protected void gps_LocationChanged(object sender, LocationChangedEventArgs args)
		{
			position = args.Position;
			Invoke(updateDataHandler);
		}

		private void gps_DeviceStateChanged(object sender, DeviceStateChangedEventArgs args)
		{
			device = args.DeviceState;
			Invoke(updateDataHandler);
		}

		private void UpdateData(object sender, EventArgs args)
		{
			if (!gps.Opened)
			{
				return;
			}
			lblID.Text = User.UserID.ToString();
			string str = "";
			if (position != null)
			{
				// A failure while reading the fix is logged, and whatever text was built so far is
				// still shown.
				try
				{
					if (position.LatitudeValid && position.LongitudeValid)
					{
						str += "Position:\n (DD)\n N ";
						str += position.Latitude.ToString() + "\n E ";
						str += position.Longitude;
						str += "\n";
						actualPosition = position.Latitude.ToString() + " " + position.Longitude;
						// Example: with a comma-decimal culture, 50,08 and 14,42 give "50,08
						// 14,42", which becomes "50.08 14.42"; the separator is a space, so only
						// decimal commas change.
						actualPosition = actualPosition.Replace(',', '.');
					}
					if (position.SatellitesInSolutionValid && position.SatellitesInViewValid && position.SatelliteCountValid)
					{
						str += "Satellite Count:\n   " + position.GetSatellitesInSolution().Length + "/" + position.GetSatellitesInView().Length + " (" + position.SatelliteCount + ")\n\n";
					}
				}
				catch (Exception ex)
				{
					logs.LogToFile(ex.ToString());
				}
			}
			lblPosition.Text = str;
			// Example: after a record at 12:00:00, nextSend is 12:00:10, and fixes before then are
			// not recorded.
			DateTime nextSend = LastSend.AddSeconds(10.0);
			if (lastPosition != actualPosition && nextSend < DateTime.Now && cbSend.Checked && User.UserID > 0)
			{
				cz.lornenor.gps.Service1 service1 = new cz.lornenor.gps.Service1();
				try
				{
					service1.SaveCoordinates(actualPosition, DateTime.Now, User.UserID, 0);
					lastPosition = actualPosition;
					LastSend = DateTime.Now;
					return;
				}
				catch (Exception ex)
				{
					logs.LogToFile(ex.ToString());
					// On failure lastPosition and LastSend stay unchanged, so the same position is
					// retried on the next update and nothing goes to the file.
					return;
				}
			}
			// The file branch runs only when UserID is exactly 0; a negative ID records nothing.
			if (lastPosition == actualPosition || !(nextSend < DateTime.Now) || !cbSend.Checked || User.UserID != 0)
			{
				return;
			}
			string path = "tracker.txt";
			// Each record is two lines, position then local time in the current culture's format,
			// which Upload reads back in pairs with Convert.ToDateTime.
			using (StreamWriter streamWriter = new StreamWriter(path, append: true))
			{
				streamWriter.WriteLine(actualPosition);
				streamWriter.WriteLine(DateTime.Now);
				lastPosition = actualPosition;
				LastSend = DateTime.Now;
			}
		}

		private void GPSmonitor_Closed(object sender, EventArgs e)
		{
			if (gps.Opened)
			{
				gps.Close();
			}
		}

		private void miGpsStop_Click(object sender, EventArgs e)
		{
			if (gps.Opened)
			{
				gps.Close();
			}
			miGpsStart.Enabled = true;
			miGpsStop.Enabled = false;
		}

		private void miGpsStart_Click(object sender, EventArgs e)
		{
			if (!gps.Opened)
			{
				gps.Open();
			}
			miGpsStart.Enabled = false;
			miGpsStop.Enabled = true;
		}

		private void miLogin_Click(object sender, EventArgs e)
		{
			new Login().Show();
		}

		private void miUpload_Click(object sender, EventArgs e)
		{
			new Upload().Show();
		}

		private void miRoads_Click(object sender, EventArgs e)
		{
			new Road().Show();
		}
	}
}
