/*
 * Collects a name and description for a new waypoint at a given position and, when the form
 * closes, stores it through the shared data manager. The constructor copies the position and
 * proposes a numbered default name. It prefills the description with the time, the formatted
 * coordinates, the straight-line distance from the last stored waypoint (or from the start
 * position when none exists) and the current route length. Each menu item sets the save flag
 * before closing, and the Closing handler acts on that flag.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace GPSmeterPPC
{
	public class AddWaypointForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox name_textbox;
		private System.Windows.Forms.TextBox description_textbox;
		private Waypoint wp;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		/// <summary>
		/// Defaults to true, so closing the form by any path other than the cancel item still saves
		/// a waypoint when a name is present.
		/// </summary>
		private bool save = true;
		private System.Windows.Forms.MenuItem menuItem2;
		private double latitude = 0;
		private double longitude = 0;
        private double altitude = 0;
		private System.Windows.Forms.Label label1;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
		/// <summary>
		/// Captured once in the constructor, so the timestamp shown in the description matches the
		/// one stored on the waypoint.
		/// </summary>
		private System.DateTime dt;

		public AddWaypointForm(Position pos)
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();

			this.longitude = pos.longitude;
            this.latitude = pos.latitude;
            this.altitude = pos.altitude;

			label1.Text = LanguageManagerClass.GetText("Add waypoint");
			// Proposes the next number: with 3 stored waypoints, the default name ends in 4.
			name_textbox.Text = LanguageManagerClass.GetText("Waypoint") + " " + (GPSmeterPPC.datamanager.waypoints.Count+1);
			dt = DateTime.Now;

			// relation to:
			string startposition = "";
			Position relpos;
			if(GPSmeterPPC.datamanager.waypoints.Count>0)
			{
				// The last waypoint is cast to Position here and to Waypoint on the next line, so
				// stored entries must be usable as both.
				relpos = (Position)GPSmeterPPC.datamanager.waypoints[GPSmeterPPC.datamanager.waypoints.Count-1];
				startposition = ((Waypoint)GPSmeterPPC.datamanager.waypoints[GPSmeterPPC.datamanager.waypoints.Count-1]).name;
			}
			else
			{
				relpos = GPSmeterPPC.datamanager.startposition;
				startposition = LanguageManagerClass.GetText("Startposition");
			}
			// The last argument is the altitude difference between the new point and the reference
			// point.
			double dist2start = GPSmeterPPC.datamanager.CalculateLineDistance(relpos.latitude, relpos.longitude, this.latitude, this.longitude, this.altitude - relpos.altitude);

			description_textbox.Text = "--\r\n"
							  + this.dt.ToString() + "\r\n"
							  + DataManagerClass.GetFormattedPosition(this.longitude, this.latitude) + "\r\n"
							  + "\r\n"
							  + LanguageManagerClass.GetText("Relation to") + " " + startposition + "\r\n"
							  + LanguageManagerClass.GetText("Beeline") + ": " + DataManagerClass.FormatLengthView(dist2start, false, false) + "\r\n"
							  + LanguageManagerClass.GetText("Route") + ": " + DataManagerClass.FormatLengthView(GPSmeterPPC.datamanager.routelength, false, false);
			name_textbox.Focus();
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			Image imgl = null;

			// Chooses the background image by screen shape; the square case is tested first, since
			// equal sides would otherwise fall through to portrait.
			if(Screen.PrimaryScreen.Bounds.Width == Screen.PrimaryScreen.Bounds.Height)
				// square display
				imgl = new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeterPPC._graphics.waypoint_square.gif"));
			else if(Screen.PrimaryScreen.Bounds.Width > Screen.PrimaryScreen.Bounds.Height)
				// landscape display
				imgl = new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeterPPC._graphics.waypoint_landscape.gif"));
			else
				// portrait display
                imgl = new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeterPPC._graphics.waypoint.gif"));

			e.Graphics.DrawImage(imgl, 0, 0);
			// Disposed right after drawing, because a new bitmap is loaded from the resource on
			// every paint.
			imgl.Dispose();
		}

		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.name_textbox = new System.Windows.Forms.TextBox();
			this.description_textbox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "Speichern";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "Abbrechen";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// name_textbox
			// 
			this.name_textbox.Location = new System.Drawing.Point(11, 38);
			this.name_textbox.Size = new System.Drawing.Size(205, 21);
			// 
			// description_textbox
			// 
			this.description_textbox.AcceptsReturn = true;
			this.description_textbox.Location = new System.Drawing.Point(11, 66);
			this.description_textbox.Multiline = true;
			this.description_textbox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.description_textbox.Size = new System.Drawing.Size(218, 108);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.label1.Location = new System.Drawing.Point(21, 5);
			this.label1.Size = new System.Drawing.Size(192, 20);
			this.label1.Text = "label1";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// AddWaypointForm
			// 
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.description_textbox);
			this.Controls.Add(this.name_textbox);
			this.Menu = this.mainMenu1;
			this.Text = "GPSmeter";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.AddWaypointForm_Closing);
		}

		private void AddWaypointForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Saves only when the name is not blank after trimming, so an empty name discards the
			// waypoint even when save is true.
			if(save && name_textbox.Text.Trim().Length>0)
			{
				wp = new Waypoint(longitude, latitude, this.altitude, name_textbox.Text.Trim(), description_textbox.Text.Trim());
				wp.datetime = dt;
				GPSmeterPPC.datamanager.AddWaypoint(wp);
			}

			// Turns the soft input panel off while the form closes.
			if(inputPanel1.Enabled)
				inputPanel1.Enabled = false;
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			save = false;
			this.Close();
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			save = true;
			this.Close();
		}
	}
}
