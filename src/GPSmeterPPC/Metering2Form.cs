/*
 * Shows a live screen of the current and start position, altitude, speed and heading, plus the
 * elapsed time and average speed of the current stage and of the whole route. The constructor
 * fills the labels and menu checks, then starts a background thread that runs until Dispose clears
 * updateme. While gpsmanager is connected, that thread has WorkerUpdate run on the UI thread once
 * a second; otherwise it disables the status button and retries opening the port. The menu items
 * change only the shared ConfigManagerClass.unitsystem and the checkmarks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading ;
using static GPSmeterPPC.GPSmeterPPC;

namespace GPSmeterPPC
{
	public class Metering2Form : System.Windows.Forms.Form
	{
		Thread mythread;
		

		/// <summary>
		/// Volatile because the worker thread reads it while Dispose clears it; the loop sees the
		/// change only at its next pass.
		/// </summary>
		private volatile bool updateme=false;
		public System.Windows.Forms.Label startpos;
		public System.Windows.Forms.Label curpos;
		public OpenNETCF.Windows.Forms.ButtonEx gpsstatus_button;
		public System.Windows.Forms.Label startheight_label;
		public System.Windows.Forms.Label curheight_label;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label speedvalue_label;
		private System.Windows.Forms.Label headingvalue_label;
		private System.Windows.Forms.MenuItem menuItem17;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		
		DateTime startdt;
		double lastheading=0.1212;
		int tscounter=0;
		double entfernung=0;
		double hoehendiff=0;
		public Metering2Form()
		{
			// This must run first because ResetValues writes to the labels it creates.
			InitializeComponent();	
			ResetValues();
			this.menuItem6.Text=LanguageManagerClass.GetText("metric");
			this.menuItem7.Text=LanguageManagerClass.GetText("US/UK");
			this.menuItem17.Text=LanguageManagerClass.GetText("nautic");
			this.menuItem1.Text=LanguageManagerClass.GetText("Back");
			this.menuItem2.Text=LanguageManagerClass.GetText("Menu");
			this.label4.Text=LanguageManagerClass.GetText("Stage");
			this.label5.Text=LanguageManagerClass.GetText("Overall");
			
			SetCheckboxes();
		
			updateme=true;
			mythread = new Thread(new ThreadStart(Runner));
			mythread.Start();
		}
		private void SetCheckboxes()
		{
			
			this.menuItem6.Checked=false;
			this.menuItem7.Checked=false;
			this.menuItem17.Checked=false;
			// An unitsystem matching none of the three values leaves every item unchecked.
			if(ConfigManagerClass.unitsystem.CompareTo("metric")==0) this.menuItem6.Checked=true;
			if(ConfigManagerClass.unitsystem.CompareTo("usuk")==0) this.menuItem7.Checked=true;
			if(ConfigManagerClass.unitsystem.CompareTo("nautic")==0) this.menuItem17.Checked=true;
		
		}

		private void Runner()
		{	
			while(updateme)
			{
				// When connected, the screen update is marshalled to the UI thread through Invoke,
				// while the form has a window: it has none until shown and none after Back. An
				// Invoke that the window's end overtakes throws, and the pass is dropped.
				// Otherwise it retries OpenPort every second, and its errors are ignored.
				try
				{
					if(gpsmanager.isconnected)
					{
						if(IsHandleCreated) this.Invoke(new EventHandler(WorkerUpdate));
						System.Threading.Thread.Sleep(1000);
					}
					else 
					{
						if(IsHandleCreated) this.Invoke(new MethodInvoker(delegate { gpsstatus_button.Enabled=false; }));
						try {gpsmanager.OpenPort();} catch(Exception){}
						System.Threading.Thread.Sleep(1000);
					}
				}
				catch(InvalidOperationException) when (!IsHandleCreated)
				{
				}
			}
		}
		public void WorkerUpdate(object sender, System.EventArgs e)
		{
			// Any exception ends the pass silently, so labels after the failing step keep their
			// old text until the next second.
			try {
				gpsstatus_button.Enabled=true;
				ConfigManagerClass.SetGPSStatusButton(this.gpsstatus_button);
				UpdateStartPosition();
		
				DateTime now=System.DateTime.Now;
				this.label3.Text=(now.ToShortDateString() + "\n" +now.ToLongTimeString());
				
				DateTime stagestart;
				// The stage starts at the time of the last waypoint, or at the route start when
				// there are no waypoints.
				if(datamanager.waypoints.Count>0) stagestart=((Waypoint)datamanager.waypoints[datamanager.waypoints.Count-1]).datetime;
				else stagestart=datamanager.startdatetime;
				
				TimeSpan tss=(System.DateTime.Now - stagestart);
				this.label6.Text=""+tss;
				double calcspeed=0;
				// Ground length divided by 0.514 times the elapsed seconds: 1028 over 1000 seconds
				// gives 2. A zero or negative span leaves 0 and avoids dividing by zero.
				if(tss.TotalSeconds>0) calcspeed= datamanager.routelength_gnd/ (0.514*tss.TotalSeconds);
				this.label7.Text=DataManagerClass.FormatSpeedView(calcspeed);
				
				tss=(System.DateTime.Now - datamanager.startdatetime);
				this.label9.Text=""+tss;
				calcspeed=0;
				if(tss.TotalSeconds>0) calcspeed= datamanager.overallroutelength_gnd/ (0.514*tss.TotalSeconds);
				this.label8.Text=DataManagerClass.FormatSpeedView(calcspeed);
				
				double curspeed=gpsmanager.Speed;
		
				double accuracy=gpsmanager.PDOP;
				if(gpsmanager.gotfix) 
				{
					this.label2.ForeColor=Color.Black;
					this.label2.Text=LanguageManagerClass.GetText("Accuracy") + " " + gpsmanager.DOPtoString(accuracy);
				}
				else 
				{
					this.label2.ForeColor=Color.Red;
					this.label2.Text=LanguageManagerClass.GetText("No satellite fix!");
					// Without a fix the speed shows 0, which also makes the heading show STOP.
					curspeed=0;
				}
				this.curpos.Text=DataManagerClass.GetFormattedPosition(gpsmanager.Longitude, gpsmanager.Latitude);
				this.curheight_label.Text=DataManagerClass.FormatLengthView(gpsmanager.Altitude,false, false);
				this.speedvalue_label.Text=DataManagerClass.FormatSpeedView(curspeed);
				if(curspeed>0)
				{
					this.headingvalue_label.Text = gpsmanager.Bearing + "°"; 
				}
				else this.headingvalue_label.Text = "STOP"; 
			}
			catch(Exception)
			{
			}
		}
		
		private void UpdateStartPosition()
		{
			if(datamanager.waypoints.Count>0)
			{
				// The last waypoint is read as Position for its altitude and as Waypoint for its
				// time; with no waypoints, the route start position and time are used.
				this.startheight_label.Text=DataManagerClass.FormatLengthView(((Position)datamanager.waypoints[datamanager.waypoints.Count-1]).altitude,false, false);
				startdt=((Waypoint)datamanager.waypoints[datamanager.waypoints.Count-1]).datetime;
			}
			else
			{
				this.startheight_label.Text=DataManagerClass.FormatLengthView(datamanager.startposition.altitude,false, false);
				startdt=datamanager.startdatetime;
			}
			this.startpos.Text=DataManagerClass.GetFormattedStartposition();
			this.label1.Text=(startdt.ToShortDateString() + "\n" +startdt.ToLongTimeString());
		}

		private void ResetValues()
		{
			this.speedvalue_label.Text="0";
			this.headingvalue_label.Text = "STOP"; 
			UpdateStartPosition();
		}
		
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// The bitmap is loaded from the embedded resource on every paint and disposed right
			// after drawing.
			Image hintergrund=new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeterPPC._graphics.metering2bg_allinone.gif"));
			e.Graphics.DrawImage(hintergrund,0,0);
			hintergrund.Dispose();
		}
		/// <summary>
		/// Fixed pixel layout for a 240 by 268 client area; the texts of the start, stage and
		/// overall labels are replaced by the constructor and by each update.
		/// </summary>
		private void InitializeComponent() {
			this.startpos = new System.Windows.Forms.Label();
			this.curpos = new System.Windows.Forms.Label();
			this.startheight_label = new System.Windows.Forms.Label();
			this.curheight_label = new System.Windows.Forms.Label();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem17 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.label2 = new System.Windows.Forms.Label();
			this.speedvalue_label = new System.Windows.Forms.Label();
			this.headingvalue_label = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.gpsstatus_button = new OpenNETCF.Windows.Forms.ButtonEx();
			// 
			// startpos
			// 
			this.startpos.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.startpos.Location = new System.Drawing.Point(9, 154);
			this.startpos.Size = new System.Drawing.Size(98, 29);
			this.startpos.Text = "akdlsksadjlaks";
			// 
			// curpos
			// 
			this.curpos.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.curpos.Location = new System.Drawing.Point(134, 154);
			this.curpos.Size = new System.Drawing.Size(98, 29);
			this.curpos.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// startheight_label
			// 
			this.startheight_label.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.startheight_label.Location = new System.Drawing.Point(9, 138);
			this.startheight_label.Size = new System.Drawing.Size(98, 14);
			this.startheight_label.Text = "akdlsksadjlaks";
			// 
			// curheight_label
			// 
			this.curheight_label.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.curheight_label.Location = new System.Drawing.Point(134, 138);
			this.curheight_label.Size = new System.Drawing.Size(98, 14);
			this.curheight_label.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "Back";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.MenuItems.Add(this.menuItem6);
			this.menuItem2.MenuItems.Add(this.menuItem17);
			this.menuItem2.MenuItems.Add(this.menuItem7);
			this.menuItem2.Text = "Menu";
			// 
			// menuItem6
			// 
			this.menuItem6.Text = "metrisch";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			// 
			// menuItem17
			// 
			this.menuItem17.Text = "nautic";
			this.menuItem17.Click += new System.EventHandler(this.menuItem17_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Text = "US/UK";
			this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.label2.Location = new System.Drawing.Point(0, -2);
			this.label2.Size = new System.Drawing.Size(168, 25);
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// speedvalue_label
			// 
			this.speedvalue_label.Location = new System.Drawing.Point(0, 11);
			this.speedvalue_label.Size = new System.Drawing.Size(93, 14);
			this.speedvalue_label.Text = "2000km";
			// 
			// headingvalue_label
			// 
			this.headingvalue_label.Location = new System.Drawing.Point(99, 11);
			this.headingvalue_label.Size = new System.Drawing.Size(67, 14);
			this.headingvalue_label.Text = "2000km";
			this.headingvalue_label.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point(9, 109);
			this.label1.Size = new System.Drawing.Size(98, 27);
			this.label1.Text = "label1";
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.label3.Location = new System.Drawing.Point(134, 109);
			this.label3.Size = new System.Drawing.Size(98, 27);
			this.label3.Text = "label3";
			this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
			this.label4.Location = new System.Drawing.Point(9, 33);
			this.label4.Size = new System.Drawing.Size(122, 19);
			this.label4.Text = "Teilstrecke";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.label5.Location = new System.Drawing.Point(134, 33);
			this.label5.Size = new System.Drawing.Size(97, 19);
			this.label5.Text = "Gesamt";
			this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.label6.Location = new System.Drawing.Point(9, 57);
			this.label6.Size = new System.Drawing.Size(122, 20);
			this.label6.Text = "00:22.12";
			this.label6.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label7
			// 
			this.label7.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label7.Location = new System.Drawing.Point(28, 82);
			this.label7.Size = new System.Drawing.Size(103, 15);
			this.label7.Text = "12 km/h";
			this.label7.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(154, 83);
			this.label8.Size = new System.Drawing.Size(77, 15);
			this.label8.Text = "12 km/h";
			this.label8.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label9
			// 
			this.label9.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.label9.Location = new System.Drawing.Point(135, 57);
			this.label9.Size = new System.Drawing.Size(96, 20);
			this.label9.Text = "00:22.12";
			this.label9.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// gpsstatus_button
			// 
			this.gpsstatus_button.AutoSize = false;
			this.gpsstatus_button.BackgroundImage = null;
			this.gpsstatus_button.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.gpsstatus_button.Location = new System.Drawing.Point(172, 1);
			this.gpsstatus_button.Size = new System.Drawing.Size(40, 23);
			this.gpsstatus_button.Tag = null;
			this.gpsstatus_button.Click += new System.EventHandler(this.gpsstatus_button_Click);
			// 
			// Metering2Form
			// 
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.headingvalue_label);
			this.Controls.Add(this.speedvalue_label);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.curheight_label);
			this.Controls.Add(this.startheight_label);
			this.Controls.Add(this.curpos);
			this.Controls.Add(this.startpos);
			this.Controls.Add(this.gpsstatus_button);
			this.Menu = this.mainMenu1;
			this.Text = "GPSmeter";
		}

		private void gpsstatus_button_Click(object sender, System.EventArgs e)
		{
			
			// No connection check here; Runner disables the button while the receiver is
			// disconnected, and WorkerUpdate enables it again.
			GPSStatusForm gsf=new GPSStatusForm();
			gsf.ShowDialog();
			gsf.Dispose();
		}
		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			// Only the shared setting and the checkmarks change; this form does not save the new
			// unit to the config file.
			ConfigManagerClass.unitsystem="metric";
			SetCheckboxes();
		}

		private void menuItem7_Click(object sender, System.EventArgs e)
		{
			ConfigManagerClass.unitsystem="usuk";
			SetCheckboxes();
		}

		private void menuItem17_Click(object sender, System.EventArgs e)
		{
			ConfigManagerClass.unitsystem="nautic";
			SetCheckboxes();
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			// Clearing the flag ends Runner after its current sleep; the thread is not joined.
			updateme=false;
			base.Dispose (disposing);
		}
	
	}
}
