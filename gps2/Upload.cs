/*
 * Lets a logged-in user send the records GPSmonitor wrote to tracker.txt to the remote service,
 * one SaveCoordinates call per record, and shows how many succeeded and failed.
 */
using gps2.cz.lornenor.gps;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace gps2
{
	public class Upload : Form
	{
		/// <summary>
		/// Success and failure counts; they are never reset, so they add up over repeated uploads
		/// from one form.
		/// </summary>
		private long dobre;

		private long spatne;

		private IContainer components;

		private MainMenu mainMenu1;

		private MenuItem miUpload;

		private MenuItem miBack;

		private Label lblWarning;

		private Label lblError;

		public Upload()
		{
			InitializeComponent();
			// Checked only on creation; logging in while this form is open leaves upload disabled.
			if (User.UserID == 0)
			{
				lblError.Text = "Nejste přihlášen.";
				miUpload.Enabled = false;
			}
		}

		private void miBack_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void miUpload_Click(object sender, EventArgs e)
		{
			string position;
			string date;
			lblError.Text = "Nahrávám souřadnice na server ... neukončujte aplikaci";
			Service1 service = new cz.lornenor.gps.Service1();
			// Reads the two-line records written by GPSmonitor. The file is left in place, so
			// uploading again resends every record; without the file nothing is sent.
			if (File.Exists("tracker.txt"))
			using (StreamReader streamReader = new StreamReader("tracker.txt"))
			{
				while (!streamReader.EndOfStream)
				{
					position = streamReader.ReadLine();
					date = streamReader.ReadLine();
					try
					{
						// A date that Convert.ToDateTime can't parse throws here and counts as a
						// failure, just like a service error.
						service.SaveCoordinates(position, Convert.ToDateTime(date), User.UserID, 0);
						dobre++;
					}
					catch (Exception ex)
					{
						logs.LogToFile(ex.ToString());
						spatne++;
					}
				}
			}
			lblError.Text = "dobre: " + dobre + " spatne: " + spatne;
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
			miUpload = new System.Windows.Forms.MenuItem();
			miBack = new System.Windows.Forms.MenuItem();
			lblWarning = new System.Windows.Forms.Label();
			lblError = new System.Windows.Forms.Label();
			base.SuspendLayout();
			mainMenu1.MenuItems.Add(miUpload);
			mainMenu1.MenuItems.Add(miBack);
			miUpload.Text = "Nahraj";
			miUpload.Click += new System.EventHandler(miUpload_Click);
			miBack.Text = "Zpět";
			miBack.Click += new System.EventHandler(miBack_Click);
			lblWarning.Location = new System.Drawing.Point(0, 0);
			lblWarning.Name = "lblWarning";
			lblWarning.Size = new System.Drawing.Size(237, 76);
			lblWarning.Text = "Upozonění: Aplikace se bude připojovat na internet.";
			lblError.Location = new System.Drawing.Point(0, 76);
			lblError.Name = "lblError";
			lblError.Size = new System.Drawing.Size(237, 134);
			lblError.Text = "Průběh";
			base.AutoScaleDimensions = new System.Drawing.SizeF(131f, 131f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			base.AutoScroll = true;
			base.ClientSize = new System.Drawing.Size(240, 266);
			base.Controls.Add(lblError);
			base.Controls.Add(lblWarning);
			base.Menu = mainMenu1;
			base.Name = "Upload";
			Text = "Upload";
			base.ResumeLayout(false);
		}
	}
}
