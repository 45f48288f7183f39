/*
 * Displays the GPS manager's current readings as one multi-line label, translated through
 * LanguageManagerClass.GetText. The constructor fills the label once and then starts a one-second
 * timer whose ticks rebuild the whole text. Closing the form, through the Back menu item or
 * otherwise, runs the Closing handler, which stops those ticks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GPSmeterPPC
{
	/// <summary>
	/// Shows what the GPS manager holds, refreshed once a second while the form is open.
	/// </summary>
	public class GPSStatusForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label title_label;
		private System.Windows.Forms.Label status_label;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.Timer timer1;

		public GPSStatusForm()
		{
			InitializeComponent();
			// InitializeComponent sets English texts, so these lines must run after it to replace
			// them with the chosen language's.
			this.title_label.Text = LanguageManagerClass.GetText("GPS status");
			this.menuItem1.Text = LanguageManagerClass.GetText("Back");
			// Filling the label before the timer starts means it is not blank during the first
			// second.
			UpdateStatus();
			timer1.Enabled = true;
		}

		private void UpdateStatus()
		{
			GPSDataManager_OpenNETCF gps = GPSmeterPPC.gpsmanager;
			// The whole text is rebuilt on each call: the maximum error is derived from the
			// current PDOP, and lengths use the configured unit system.
			status_label.Text = LanguageManagerClass.GetText("Fix") + ": " + LanguageManagerClass.GetText(gps.gotfix ? "Yes" : "No") + "\n"
				+ LanguageManagerClass.GetText("Satellites") + ": " + gps.Satellites + "\n"
				+ "PDOP: " + gps.PDOP + " (" + gps.DOPtoString(gps.PDOP) + ")\n"
				+ LanguageManagerClass.GetText("Max. error") + ": " + DataManagerClass.FormatLengthView(gps.MaximumAllowableError(gps.PDOP), false, false) + "\n"
				+ LanguageManagerClass.GetText("Date of fix") + ": " + gps.DateOfFix + "\n"
				+ LanguageManagerClass.GetText("Position") + ": " + DataManagerClass.GetFormattedPosition(gps.Longitude, gps.Latitude) + "\n"
				+ LanguageManagerClass.GetText("Altitude") + ": " + DataManagerClass.FormatLengthView(gps.Altitude, false, false) + "\n\n"
				+ LanguageManagerClass.GetText("Last sentence") + ":\n" + gps.CurrentSentence;
		}

		private void InitializeComponent()
		{
			this.title_label = new System.Windows.Forms.Label();
			this.status_label = new System.Windows.Forms.Label();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.timer1 = new System.Windows.Forms.Timer();
			// 
			// title_label
			// 
			this.title_label.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.title_label.Location = new System.Drawing.Point(8, 5);
			this.title_label.Size = new System.Drawing.Size(224, 20);
			this.title_label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// status_label
			// 
			this.status_label.BackColor = System.Drawing.Color.White;
			this.status_label.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.status_label.Location = new System.Drawing.Point(8, 30);
			this.status_label.Size = new System.Drawing.Size(224, 230);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "Back";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// timer1
			// 
			this.timer1.Interval = 1000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// GPSStatusForm
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(225)), ((System.Byte)(225)));
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.status_label);
			this.Controls.Add(this.title_label);
			this.Menu = this.mainMenu1;
			this.Text = "GPSmeter";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.GPSStatusForm_Closing);
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			UpdateStatus();
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void GPSStatusForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Stops the refresh ticks once the form is closing.
			timer1.Enabled = false;
		}
	}
}
