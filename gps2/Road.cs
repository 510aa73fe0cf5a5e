/*
 * Lets a signed-in user pick a road. If User.UserID is 0, the constructor disables both menu items
 * and loads nothing. Otherwise LoadRoads binds the service's roads table to the list, which shows
 * Cil and yields RoadID. Adding a road calls the service and reloads the list. Selecting writes
 * the RoadID into User.ActiveRoad and closes the form. Service errors are logged and shown in
 * lblError instead of propagating.
 */
using gps2.cz.lornenor.gps;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace gps2
{
	/// <summary>
	/// The signed-in user's roads: lists them from the service, adds a new one and keeps the
	/// chosen one in User.ActiveRoad.
	/// </summary>
	public class Road : Form
	{
		private IContainer components;

		private MainMenu mainMenu1;

		private MenuItem miSelect;

		private MenuItem miAddRoad;

		private Label lblRoads;

		private ListBox lbRoads;

		private Label lblCil;

		private TextBox tbCil;

		private Label lblError;

		public Road()
		{
			InitializeComponent();
			// Roads belong to a signed-in user, so in offline mode the form stays disabled.
			if (User.UserID == 0)
			{
				lblError.Text = "Nejste přihlášen.";
				miSelect.Enabled = false;
				miAddRoad.Enabled = false;
				return;
			}
			LoadRoads();
		}

		private void LoadRoads()
		{
			try
			{
				DataTable roads = new Service1().GetRoads(User.UserID);
				lbRoads.DataSource = roads;
				lbRoads.DisplayMember = "Cil";
				// Because of this, SelectedValue in miSelect_Click is the RoadID and not the row.
				lbRoads.ValueMember = "RoadID";
			}
			catch (Exception ex)
			{
				logs.LogToFile(ex.ToString());
				lblError.Text = "Trasy nelze načíst.";
			}
		}

		/// <summary>
		/// Keeps the chosen road as the active one and closes the form.
		/// </summary>
		private void miSelect_Click(object sender, EventArgs e)
		{
			// SelectedValue is null when nothing is chosen, which includes an empty list after a
			// failed load.
			if (lbRoads.SelectedValue == null)
			{
				lblError.Text = "Vyberte trasu.";
				return;
			}
			User.ActiveRoad = Convert.ToInt32(lbRoads.SelectedValue);
			Close();
		}

		/// <summary>
		/// Adds a road with the typed destination and lists the roads again.
		/// </summary>
		private void miAddRoad_Click(object sender, EventArgs e)
		{
			try
			{
				new Service1().AddRoad(User.UserID, tbCil.Text);
				// The box is cleared only after AddRoad succeeds, so on failure the typed
				// destination stays for another try.
				tbCil.Text = "";
				LoadRoads();
			}
			catch (Exception ex)
			{
				logs.LogToFile(ex.ToString());
				lblError.Text = "Trasu nelze přidat.";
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
			miSelect = new System.Windows.Forms.MenuItem();
			miAddRoad = new System.Windows.Forms.MenuItem();
			lblRoads = new System.Windows.Forms.Label();
			lbRoads = new System.Windows.Forms.ListBox();
			lblCil = new System.Windows.Forms.Label();
			tbCil = new System.Windows.Forms.TextBox();
			lblError = new System.Windows.Forms.Label();
			base.SuspendLayout();
			mainMenu1.MenuItems.Add(miSelect);
			mainMenu1.MenuItems.Add(miAddRoad);
			miSelect.Text = "Vybrat";
			miSelect.Click += new System.EventHandler(miSelect_Click);
			miAddRoad.Text = "Nová trasa";
			miAddRoad.Click += new System.EventHandler(miAddRoad_Click);
			lblRoads.Location = new System.Drawing.Point(3, 0);
			lblRoads.Name = "lblRoads";
			lblRoads.Size = new System.Drawing.Size(233, 20);
			lblRoads.Text = "Trasy:";
			lbRoads.Location = new System.Drawing.Point(3, 22);
			lbRoads.Name = "lbRoads";
			lbRoads.Size = new System.Drawing.Size(233, 110);
			lbRoads.TabIndex = 1;
			lblCil.Location = new System.Drawing.Point(3, 140);
			lblCil.Name = "lblCil";
			lblCil.Size = new System.Drawing.Size(73, 30);
			lblCil.Text = "Cíl:";
			tbCil.Location = new System.Drawing.Point(82, 140);
			tbCil.Name = "tbCil";
			tbCil.Size = new System.Drawing.Size(154, 30);
			tbCil.TabIndex = 2;
			lblError.Location = new System.Drawing.Point(3, 175);
			lblError.Name = "lblError";
			lblError.Size = new System.Drawing.Size(233, 60);
			base.AutoScaleDimensions = new System.Drawing.SizeF(131f, 131f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			base.AutoScroll = true;
			base.ClientSize = new System.Drawing.Size(240, 266);
			base.Controls.Add(lblError);
			base.Controls.Add(tbCil);
			base.Controls.Add(lblCil);
			base.Controls.Add(lbRoads);
			base.Controls.Add(lblRoads);
			base.Menu = mainMenu1;
			base.Name = "Road";
			Text = "Trasy";
			base.ResumeLayout(false);
		}
	}
}
