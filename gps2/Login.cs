/*
 * Checks a user name and password against the web service and records the outcome in the shared
 * User.UserID. A positive ID closes the form, zero reports wrong credentials, and Offline mode
 * stores 0 without any call.
 */
using gps2.cz.lornenor.gps;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace gps2
{
	public class Login : Form
	{
		private IContainer components;

		private MainMenu mainMenu1;

		private Label lblUser;

		private MenuItem miLogin;

		private MenuItem miOffline;

		private TextBox tbUser;

		private Label lblPassword;

		private TextBox tbPass;

		private Label lblError;

		public Login()
		{
			InitializeComponent();
		}

		private void miOffline_Click(object sender, EventArgs e)
		{
			// Offline mode sets UserID to 0, which sends positions to tracker.txt and disables
			// Upload.
			User.UserID = 0;
			Close();
		}

		private void miLogin_Click(object sender, EventArgs e)
		{
			// The boxes stay disabled until an answer arrives; only the zero and failure paths
			// re-enable them, so a negative result leaves them disabled.
			tbUser.Enabled = false;
			tbPass.Enabled = false;
			lblError.Text = "Ověřuji uživatele";
			// Blocks the UI until the service answers. A failed call is logged and the text boxes
			// are enabled again.
			int userID;
			try
			{
				userID = new Service1().CheckLogin(tbUser.Text, tbPass.Text);
			}
			catch (Exception ex)
			{
				logs.LogToFile(ex.ToString());
				tbUser.Enabled = true;
				tbPass.Enabled = true;
				lblError.Text = "Server není dostupný";
				return;
			}
			// A positive result is the user's ID, stored for sending positions.
			if (userID > 0)
			{
				lblError.Text = "User OK";
				// GPSmonitor reads this on each update to decide between sending positions and
				// writing tracker.txt.
				User.UserID = userID;
				Close();
			}
			else if (userID == 0)
			{
				tbUser.Enabled = true;
				tbPass.Enabled = true;
				lblError.Text = "Špatné uživatelské jméno nebo heslo";
			}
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
			miLogin = new System.Windows.Forms.MenuItem();
			miOffline = new System.Windows.Forms.MenuItem();
			lblUser = new System.Windows.Forms.Label();
			tbUser = new System.Windows.Forms.TextBox();
			lblPassword = new System.Windows.Forms.Label();
			tbPass = new System.Windows.Forms.TextBox();
			lblError = new System.Windows.Forms.Label();
			base.SuspendLayout();
			mainMenu1.MenuItems.Add(miLogin);
			mainMenu1.MenuItems.Add(miOffline);
			miLogin.Text = "Login";
			miLogin.Click += new System.EventHandler(miLogin_Click);
			miOffline.Text = "Offline mode";
			miOffline.Click += new System.EventHandler(miOffline_Click);
			lblUser.Location = new System.Drawing.Point(3, 0);
			lblUser.Name = "lblUser";
			lblUser.Size = new System.Drawing.Size(73, 30);
			lblUser.Text = "Login:";
			tbUser.Location = new System.Drawing.Point(82, 0);
			tbUser.Name = "tbUser";
			tbUser.Size = new System.Drawing.Size(154, 30);
			tbUser.TabIndex = 1;
			lblPassword.Location = new System.Drawing.Point(3, 42);
			lblPassword.Name = "lblPassword";
			lblPassword.Size = new System.Drawing.Size(73, 30);
			lblPassword.Text = "Pass:";
			tbPass.Location = new System.Drawing.Point(82, 42);
			tbPass.Name = "tbPass";
			tbPass.PasswordChar = '*';
			tbPass.Size = new System.Drawing.Size(154, 30);
			tbPass.TabIndex = 4;
			lblError.Location = new System.Drawing.Point(3, 75);
			lblError.Name = "lblError";
			lblError.Size = new System.Drawing.Size(233, 103);
			base.AutoScaleDimensions = new System.Drawing.SizeF(131f, 131f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			base.AutoScroll = true;
			base.ClientSize = new System.Drawing.Size(240, 266);
			base.Controls.Add(lblError);
			base.Controls.Add(tbPass);
			base.Controls.Add(lblPassword);
			base.Controls.Add(tbUser);
			base.Controls.Add(lblUser);
			base.Menu = mainMenu1;
			base.Name = "Login";
			Text = "Login";
			base.ResumeLayout(false);
		}
	}
}
