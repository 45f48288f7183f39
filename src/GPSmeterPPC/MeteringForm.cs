#region Using Directives
// ON 2009-02-23
using System;
using System.Drawing;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using OpenNETCF.Windows.Forms;
using System.Threading;
// ON 2010-01-03
// END ON 2010-01-03
// END ON 2009-02-23
#endregion

namespace GPSmeterPPC
{
	/// <summary>
	/// Live measurement screen. A background thread runs Runner about once a second. Each connected
	/// pass marshals WorkerUpdate onto the UI thread, which reads GPSmeterPPC.gpsmanager and
	/// GPSmeterPPC.datamanager and rewrites the labels. The menu handlers write settings into
	/// static ConfigManagerClass fields and call SetCheckboxes so the check marks match them.
	/// </summary>
	public class MeteringForm : Form
	{
		/// <summary>
		/// Runs Runner. It is started as the last step of the constructor, after updateme is set
		/// and the window handle exists.
		/// </summary>
		Thread mythread;
		private System.Windows.Forms.Label routediff_label;
		public System.Windows.Forms.Label startpos;
		public System.Windows.Forms.Label curpos;
		public ButtonEx gpsstatus_button;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button waypoint_button;
		public System.Windows.Forms.Label startheight_label;
		public System.Windows.Forms.Label curheight_label;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label overallroute_label;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.Label routediffvalue_label;
		private System.Windows.Forms.Label heightdiffvalue_label;
		private System.Windows.Forms.Label routelenvalue_label;
		private System.Windows.Forms.Label speedvalue_label;
		private System.Windows.Forms.Label headingvalue_label;
		private System.Windows.Forms.MenuItem menuItem15;
		private System.Windows.Forms.MenuItem menuItem16;
		private System.Windows.Forms.MenuItem menuItem17;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.MenuItem menuItem18;
		// ON 2008-10-16
		private System.Windows.Forms.MenuItem menuItem19;
		// END ON 2008-10-16
		// ON 2008-11-08
		private System.Windows.Forms.MenuItem menuItem21;
		// END ON 2008-11-08
		// ON 2008-11-09
		private System.Windows.Forms.MenuItem menuItem20;
		// END ON 2008-11-09
		// ON 2008-11-30
		private System.Windows.Forms.MenuItem menuItem14;
		// END ON 2008-11-30
		// ON 2008-12-24
		private System.Windows.Forms.MenuItem menuItem23;
		private System.Windows.Forms.MenuItem menuItem22;
		// END ON 2008-12-24
		// ON 2009-01-02 Enhanced version with more info
		private System.Windows.Forms.MenuItem menuItem24;
		// END ON 2009-01-02
		// ON 2009-02-23
		private MyProgressBar myProgressBar;
		private System.Windows.Forms.ListBox listBox1;
		// END ON 2009-02-23
		// ON 2009-11-14
		private System.Windows.Forms.MenuItem menuItem25;
		// END ON 2009-11-14

		private volatile bool updateme = false;
		/// <summary>
		/// Compared with the bearing rounded to a whole degree in WorkerUpdate. Because 0.1212 is
		/// not a whole number, that comparison is true for any rounded bearing.
		/// </summary>
		private double lastheading = 0.1212;
		/// <summary>
		/// Counts Runner's one-second connected passes since the last auto timestamp. Every
		/// interval menu handler resets it to 0, so the new interval starts counting from zero.
		/// </summary>
		private int tscounter = 0;

		/// <summary>
		/// Created once in the constructor. menuItem1 shows it modally again and again, and the
		/// Closing handler disposes it.
		/// </summary>
		private Metering2Form mf2=null;

		/// <summary>
		/// Last computed beeline distance to the reference point (last waypoint, else start
		/// position). It is kept between passes, so the label still shows the last value while
		/// speed is 0.
		/// </summary>
		private double entfernung = 0;
		/// <summary>
		/// Current altitude minus the reference point's altitude. It is computed and kept alongside
		/// entfernung and shown in heightdiffvalue_label.
		/// </summary>
		private double hoehendiff = 0;

		// ON 2010-01-02
		private MenuItem menuItem26;
		private MenuItem menuItem27;
		private MenuItem menuItem32;
		private MenuItem menuItem31;
		private MenuItem menuItem28;
		private MenuItem menuItem30;
		// END ON 2010-01-02


		public MeteringForm()
		{
			// ON 2009-02-23
			myProgressBar = new MyProgressBar();
			// At 166x10 from (1,1) the bar covers the top strip that label2 also uses.
			// WorkerUpdate makes exactly one of the two visible.
			myProgressBar.Location = new Point(1, 1);
			myProgressBar.Size = new Size(166, 10);
			this.Controls.Add(myProgressBar);
			// END ON 2009-02-23

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// ResetValues writes to labels and the list box, so it must come after
			// InitializeComponent has created them.
			ResetValues();
			
			
			// ON 2008-08-20

			this.menuItem6.Text = LanguageManagerClass.GetText("metric");
			// These LanguageManagerClass lookups overwrite the designer's fixed texts, so they
			// only work after InitializeComponent.
			this.menuItem7.Text = LanguageManagerClass.GetText("US/UK");
			this.menuItem17.Text = LanguageManagerClass.GetText("nautic");

			this.routediff_label.Text = LanguageManagerClass.GetText("Beeline");

			this.waypoint_button.Text = LanguageManagerClass.GetText("Add waypoint");
			this.menuItem1.Text = LanguageManagerClass.GetText("Timeview");
			this.menuItem24.Text = LanguageManagerClass.GetText("Reset");
			this.label1.Text = LanguageManagerClass.GetText("Route");

			this.button1.Text = LanguageManagerClass.GetText("Add timestamp");

			this.menuItem19.Text = LanguageManagerClass.GetText("Switch route view");

			this.menuItem5.Text = LanguageManagerClass.GetText("Unit system");

			this.menuItem8.Text = LanguageManagerClass.GetText("Auto timestamps");
			this.menuItem18.Text = LanguageManagerClass.GetText("Play satfix ticks");

			this.menuItem14.Text = LanguageManagerClass.GetText("Turn display off");

			// ON 2008-12-24
			this.menuItem22.Text = LanguageManagerClass.GetText("Stop measure");
			// END ON 2008-12-24

			// ON 2008-12-31
			this.menuItem2.Text = LanguageManagerClass.GetText("Menu");
			// END ON 2008-12-31

			// ON 2009-11-14
			this.menuItem25.Text=LanguageManagerClass.GetText("Show accuracy bar");
			// END ON 2009-11-14

			// ON 2010-01-02
			this.menuItem27.Text = LanguageManagerClass.GetText("Longitude") + "/" + LanguageManagerClass.GetText("Latitude") + "(DMS)";
			// Each coordinate entry joins two lookups with a format suffix. For example,
			// "Longitude", "/", "Latitude" and "(DM)" make up the DM entry.
			this.menuItem32.Text = LanguageManagerClass.GetText("Longitude") + "/" + LanguageManagerClass.GetText("Latitude") + "(DM)";
			this.menuItem31.Text = LanguageManagerClass.GetText("Longitude") + "/" + LanguageManagerClass.GetText("Latitude") + "(D)";
			// These two entries are set as fixed strings and are not looked up.
			this.menuItem28.Text = "UTM";
			this.menuItem30.Text = "Maidenhead";
			this.menuItem26.Text = LanguageManagerClass.GetText("Coord system");

			// END ON 2010-01-02

			// END ON 2008-08-20
			// ON 2008-10-14

			this.waypoint_button.ForeColor = ConfigManagerClass.ButtonForeColor;
			// Button colours from ConfigManagerClass replace the designer's FromArgb(200, 100, 50)
			// background.
			this.waypoint_button.BackColor = ConfigManagerClass.ButtonBackColor;
			this.button1.ForeColor = ConfigManagerClass.ButtonForeColor;
			this.button1.BackColor = ConfigManagerClass.ButtonBackColor;



			
			// END ON 2008-10-14

			// ON 2009-01-02
			this.SetCheckboxes();
			// END ON 2009-01-02

			// ON 2009-02-23
			mf2 = new Metering2Form();
			// END ON 2009-02-23

			updateme = true;
			// updateme is already true here, so the loop runs from its first check. CreateHandle
			// comes before Start because Runner's first step is an Invoke, which needs the window
			// handle to exist.
			mythread = new Thread(new ThreadStart(this.Runner));
			CreateHandle();
			mythread.Start();


		}

		// ON 2009-01-02
		private void SetCheckboxes()
		{
			// ON 2009-11-14
			menuItem25.Checked = ConfigManagerClass.showsigstrenbar;
			// END ON 2009-11-14
			// ON 2010-01-02
			menuItem31.Checked = false;
			menuItem32.Checked = false;
			menuItem27.Checked = false;
			menuItem28.Checked = false;
			menuItem30.Checked = false;
			// The five coordinate items are cleared first and then exactly one is checked. Any
			// value other than D, DM, UTM or MH, including what menuItem27_Click stores, checks
			// menuItem27.
			switch (ConfigManagerClass.coordformat)
			{
				case "D":
					menuItem31.Checked = true;
					break;
				case "DM":
					menuItem32.Checked = true;
					break;
				case "UTM":
					menuItem28.Checked = true;
					break;
				case "MH":
					menuItem30.Checked = true;
					break;
				default:
					menuItem27.Checked = true;
					break;
			}
			// END ON 2010-01-02


			// Timestamps
			menuItem9.Checked = false;
			menuItem10.Checked = false;
			menuItem11.Checked = false;
			menuItem12.Checked = false;
			menuItem13.Checked = false;
			menuItem15.Checked = false;
			menuItem16.Checked = false;
			// The values are seconds, because Runner adds one per one-second pass. An unlisted
			// value such as 45 checks the "off" item.
			switch (ConfigManagerClass.timestamps)
			{
				case 10:
					menuItem15.Checked = true;
					break;
				case 30:
					menuItem16.Checked = true;
					break;
				case 60:
					menuItem9.Checked = true;
					break;
				case 600:
					menuItem10.Checked = true;
					break;
				case 1800:
					menuItem11.Checked = true;
					break;
				case 3600:
					menuItem12.Checked = true;
					break;
				default:
					menuItem13.Checked = true;
					// Writing 0 back makes the stored setting match the "off" check mark, and
					// Runner's timestamps > 0 test then stops counting.
					ConfigManagerClass.timestamps = 0;
					break;
			}
			// Satfixsound
			if (ConfigManagerClass.satfixsound)
				menuItem18.Checked = true;
			else
				menuItem18.Checked = false;



			// The three unit items use exact ordinal string comparison. A unitsystem other than
			// metric, usuk or nautic leaves all three unchecked.
			menuItem6.Checked = false;
			menuItem7.Checked = false;
			menuItem17.Checked = false;
			if (ConfigManagerClass.unitsystem.CompareTo("metric") == 0)
				menuItem6.Checked = true;
			if (ConfigManagerClass.unitsystem.CompareTo("usuk") == 0)
				menuItem7.Checked = true;
			if (ConfigManagerClass.unitsystem.CompareTo("nautic") == 0)
				menuItem17.Checked = true;
		}
		// END ON 2009-01-02

		private void Runner()
		{
			// Closing can clear updateme and destroy the window between a check of updateme and
			// the next Invoke, which then throws; the thread ends with the screen.
			try
			{
				// The loop ends only when updateme is cleared, either by the Closing handler after
				// a Yes answer or by the pass limit below.
				while (updateme)
				{
					if (GPSmeterPPC.gpsmanager.isconnected)
					{
						// Invoke is synchronous, so the thread waits for WorkerUpdate to finish on
						// the UI thread before it sleeps.
						base.Invoke(new EventHandler(this.WorkerUpdate));

						// The sleep sets the pace that tscounter and seccounter count. Each pass
						// also includes WorkerUpdate's own time, so a "10 second" interval is at
						// least 10 seconds.
						Thread.Sleep(1000);

						// Timestamps (when activated)
						if (ConfigManagerClass.timestamps > 0)
						{
							// With timestamps = 10, passes 1 to 9 only count. On pass 10 a
							// timestamp is added and the counter goes back to 0.
							tscounter++;
							// An equality test is enough because every interval change resets
							// tscounter to 0, so the counter cannot already be past the new value.
							if (ConfigManagerClass.timestamps == tscounter)
							{
								base.Invoke(new MethodInvoker(AddTimestamp));
								tscounter = 0;
							}
						}

						// ON 2009-02-02
						if (!ConfigManagerClass.IsRegistered)
						{
							// seccounter lives in ConfigManagerClass, not on this form. It counts
							// connected passes there, and at 30 the measurement is ended.
							ConfigManagerClass.seccounter++;
							if (ConfigManagerClass.seccounter >= 30)
							{
								// updateme is cleared before Close so the Closing handler skips its
								// confirmation prompt, and this loop ends after the current pass. The
								// notice and Close run on the UI thread.
								updateme = false;
								ConfigManagerClass.schon_gemessen = true;
								// ON 2010-01-03
								base.Invoke(new MethodInvoker(ConfigManagerClass.ShowUnregRestrictionMessageBox));
								// END ON 2010-01-03
								// An open Timeview closes first. Under Mono a form beneath an open dialog
								// ignores Close, so it is asked again until the dialog is gone.
								base.Invoke(new MethodInvoker(mf2.Close));
								while (Visible)
								{
									base.Invoke(new MethodInvoker(Close));
									Thread.Sleep(1000);
								}
							}
						}
						// END ON 2009-02-02

					}
					else
					{
						// The status button is disabled while there is no connection. WorkerUpdate
						// enables it again on the first connected pass.
						base.Invoke(new MethodInvoker(delegate { this.gpsstatus_button.Enabled = false; }));
						try
						{
							// An open failure is swallowed, so the port is simply tried again on
							// the next pass, one second later.
							GPSmeterPPC.gpsmanager.OpenPort();
						}
						catch (Exception)
						{

						}
						Thread.Sleep(1000);
					}
				}
			}
			catch (InvalidOperationException) when (!IsHandleCreated)
			{
			}
		}

		/// <summary>
		/// Runs on the UI thread, either from Runner through Invoke or from button1. Without a fix
		/// it does nothing, so an auto timestamp that falls due then is skipped while Runner still
		/// resets tscounter.
		/// </summary>
		private void AddTimestamp()
		{
			if (GPSmeterPPC.gpsmanager.gotfix)
			{
				Timestamp ts = new Timestamp(GPSmeterPPC.gpsmanager.Longitude, GPSmeterPPC.gpsmanager.Latitude, GPSmeterPPC.gpsmanager.Altitude);
				GPSmeterPPC.datamanager.AddTimestamp(ts);
				// Inserting at index 0 keeps the log newest first, below the start-position line
				// that ResetValues writes.
				listBox1.Items.Insert(0, DateTime.Now.ToShortTimeString() + " " + LanguageManagerClass.GetText("Timestamp") + " " + DataManagerClass.GetFormattedPosition(ts.longitude, ts.latitude) + " " + DataManagerClass.FormatLengthView(ts.altitude, false, false));
			}
		}

		/// <summary>
		/// Runs once per connected Runner pass on the UI thread. Any exception is swallowed, so the
		/// labels written before the failing step keep their new text and the rest keep the
		/// previous pass's text.
		/// </summary>
		public void WorkerUpdate(object sender, EventArgs e)
		{
			try
			{
				this.gpsstatus_button.Enabled = true;
				ConfigManagerClass.SetGPSStatusButton(this.gpsstatus_button);

				// Update startposition if it has changed
				UpdateStartPosition();

				// ON 2009-11-14
				Double speed=GPSmeterPPC.gpsmanager.Speed;
				// Speed and PDOP are each read once, so the later checks and labels in this pass
				// use the same values.
				Double pdop=GPSmeterPPC.gpsmanager.PDOP;

				// The signal bar and label2 share the top strip, and this setting decides which
				// one is visible on each pass.
				if (ConfigManagerClass.showsigstrenbar)
				{
					label2.Visible=false;
					myProgressBar.Visible=true;
					ConfigManagerClass.SetSignalStrengthBar(myProgressBar);
					myProgressBar.Refresh();

				}
				else
				{
					myProgressBar.Visible=false;
					label2.Visible=true;
				}
				// END ON 2009-11-14

				if (GPSmeterPPC.gpsmanager.gotfix)
				{
					// ON 2009-11-14
					label2.ForeColor=Color.Black;
					label2.Text = LanguageManagerClass.GetText("Accuracy") + " " + GPSmeterPPC.gpsmanager.DOPtoString(pdop);
					// END ON 2009-11-14
				}
				else
				{
					// ON 2009-11-14
					label2.ForeColor=Color.Red;
					label2.Text = LanguageManagerClass.GetText("No satellite fix!");
					// Zeroing speed without a fix makes the speed label show zero and skips the
					// beeline, heading and route-point step below.
					speed=0;
					// END ON 2009-11-14
				}

				curpos.Text = DataManagerClass.GetFormattedPosition(GPSmeterPPC.gpsmanager.Longitude, GPSmeterPPC.gpsmanager.Latitude);
				curheight_label.Text = DataManagerClass.FormatLengthView(GPSmeterPPC.gpsmanager.Altitude, false, false);

				// ON 2009-02-23
				if (ConfigManagerClass.showgndroutes)
				{
					// showgndroutes, toggled by menuItem19, picks between the routelength_gnd pair
					// and the routelength pair of datamanager fields.
					label1.Text = LanguageManagerClass.GetText("Ground route");
					routelenvalue_label.Text = DataManagerClass.FormatLengthView(GPSmeterPPC.datamanager.routelength_gnd, true, true);
					overallroute_label.Text = DataManagerClass.FormatLengthView(GPSmeterPPC.datamanager.overallroutelength_gnd, false, false);
				}
				else
				{
					label1.Text = LanguageManagerClass.GetText("Route");
					routelenvalue_label.Text = DataManagerClass.FormatLengthView(GPSmeterPPC.datamanager.routelength, true, true);
					overallroute_label.Text = DataManagerClass.FormatLengthView(GPSmeterPPC.datamanager.overallroutelength, false, false);
				}


				speedvalue_label.Text = DataManagerClass.FormatSpeedView(speed);

				// The reference for the beeline is the newest waypoint when there is one,
				// otherwise the start position.
				if (speed > 0)
				{
					if (GPSmeterPPC.datamanager.waypoints.Count > 0)
					{
						// Waypoint entries are cast to Position, so the collection holds objects
						// of that type or subtypes.
						entfernung = GPSmeterPPC.datamanager.CalculateDistance(((Position)GPSmeterPPC.datamanager.waypoints[GPSmeterPPC.datamanager.waypoints.Count - 1]).latitude, ((Position)GPSmeterPPC.datamanager.waypoints[GPSmeterPPC.datamanager.waypoints.Count - 1]).longitude, GPSmeterPPC.gpsmanager.Latitude, GPSmeterPPC.gpsmanager.Longitude);

						hoehendiff = GPSmeterPPC.gpsmanager.Altitude - ((Position)GPSmeterPPC.datamanager.waypoints[GPSmeterPPC.datamanager.waypoints.Count - 1]).altitude;
					}
					else
					{
						entfernung = GPSmeterPPC.datamanager.CalculateDistance(GPSmeterPPC.datamanager.startposition.latitude, GPSmeterPPC.datamanager.startposition.longitude, GPSmeterPPC.gpsmanager.Latitude, GPSmeterPPC.gpsmanager.Longitude);
						hoehendiff = GPSmeterPPC.gpsmanager.Altitude - GPSmeterPPC.datamanager.startposition.altitude;
					}

					
					// The label shows the raw bearing. Only the rounded copy is used in the
					// comparison.
					double heading=GPSmeterPPC.gpsmanager.Bearing;
					headingvalue_label.Text = heading + "°";
					heading = Math.Round(heading);
					if (heading != lastheading)
					{
						Position actualposition=new Position(GPSmeterPPC.gpsmanager.Longitude, GPSmeterPPC.gpsmanager.Latitude, GPSmeterPPC.gpsmanager.Altitude);
						// A route point at the current position is appended on each pass where the
						// comparison holds and speed is above 0.
						GPSmeterPPC.datamanager.AddRoutepoint(actualposition);
					}
				}
				else
					headingvalue_label.Text = "STOP";

				// These two labels are written outside the speed test. When moving stops they keep
				// the last values computed while moving.
				routediffvalue_label.Text = DataManagerClass.FormatLengthView(entfernung, true, true);
				heightdiffvalue_label.Text = DataManagerClass.FormatLengthView(hoehendiff, true, true);

			}
			catch (Exception)
			{
			
			}
		}

		private void SetStartPosition()
		{
			GPSmeterPPC.datamanager.startposition = new Position(GPSmeterPPC.gpsmanager.Longitude, GPSmeterPPC.gpsmanager.Latitude, GPSmeterPPC.gpsmanager.Altitude);
			UpdateStartPosition();		

		}

		/// <summary>
		/// The position label always shows the start position. The height label shows the newest
		/// waypoint's altitude once any waypoint exists; with three waypoints it shows
		/// waypoints[2].altitude.
		/// </summary>
		private void UpdateStartPosition()
		{
			startpos.Text = DataManagerClass.GetFormattedStartposition();

			if (GPSmeterPPC.datamanager.waypoints.Count > 0)
				startheight_label.Text = DataManagerClass.FormatLengthView(((Position)GPSmeterPPC.datamanager.waypoints[GPSmeterPPC.datamanager.waypoints.Count - 1]).altitude, false, false);
			else
				startheight_label.Text = DataManagerClass.FormatLengthView(GPSmeterPPC.datamanager.startposition.altitude, false, false);
		}

		/// <summary>
		/// Resets only what the form shows and its own fields. menuItem24 resets datamanager
		/// through ResetRoute before calling this, and the constructor calls it once at startup.
		/// </summary>
		private void ResetValues()
		{
			speedvalue_label.Text = "0";
			entfernung = 0;
			hoehendiff = 0;
			headingvalue_label.Text = "STOP";
			// overallroute_label is not reset here; the next WorkerUpdate pass rewrites it.
			routelenvalue_label.Text = DataManagerClass.FormatLengthView(0, false, false);

			UpdateStartPosition();

			// ON 2009-02-23
			listBox1.Items.Clear();
			// The log restarts with one line for the start position, and later entries are
			// inserted above it.
			listBox1.Items.Add(DateTime.Now.ToShortTimeString() + " " + LanguageManagerClass.GetText("Startposition") + " " + DataManagerClass.GetFormattedStartposition());
			// END ON 2009-02-23
		}

		/// <summary>
		/// The background image is loaded from the manifest resource on every paint, drawn at (0,0)
		/// and disposed. Without a base call, this image replaces the default background fill.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			Bitmap msbkg = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeterPPC._graphics.meteringbg_allinone.gif"));
				e.Graphics.DrawImage(msbkg, 0, 0);
				msbkg.Dispose();
		}

		/// <summary>
		/// Only portrait shows the log list. Landscape and square hide it.
		/// </summary>
		private void Portrait()
		{
			// ON 2009-02-23
			listBox1.Visible = true;		
			// END ON 2009-02-23
		}

		private void Landscape()
		{
			// ON 2009-02-23
			listBox1.Visible = false;
			// END ON 2009-02-23
		}

		private void Square()
		{
			// ON 2009-02-23
			listBox1.Visible = false;
			// END ON 2009-02-23
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Windows Form Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.routediff_label = new System.Windows.Forms.Label();
			this.startpos = new System.Windows.Forms.Label();
			this.curpos = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.startheight_label = new System.Windows.Forms.Label();
			this.curheight_label = new System.Windows.Forms.Label();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem17 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem26 = new System.Windows.Forms.MenuItem();
			this.menuItem27 = new System.Windows.Forms.MenuItem();
			this.menuItem32 = new System.Windows.Forms.MenuItem();
			this.menuItem31 = new System.Windows.Forms.MenuItem();
			this.menuItem28 = new System.Windows.Forms.MenuItem();
			this.menuItem30 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuItem21 = new System.Windows.Forms.MenuItem();
			this.menuItem25 = new System.Windows.Forms.MenuItem();
			this.menuItem18 = new System.Windows.Forms.MenuItem();
			this.menuItem19 = new System.Windows.Forms.MenuItem();
			this.menuItem20 = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.menuItem23 = new System.Windows.Forms.MenuItem();
			this.menuItem24 = new System.Windows.Forms.MenuItem();
			this.menuItem22 = new System.Windows.Forms.MenuItem();
			this.label2 = new System.Windows.Forms.Label();
			this.overallroute_label = new System.Windows.Forms.Label();
			this.routediffvalue_label = new System.Windows.Forms.Label();
			this.heightdiffvalue_label = new System.Windows.Forms.Label();
			this.routelenvalue_label = new System.Windows.Forms.Label();
			this.speedvalue_label = new System.Windows.Forms.Label();
			this.headingvalue_label = new System.Windows.Forms.Label();
			this.waypoint_button = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.gpsstatus_button = new OpenNETCF.Windows.Forms.ButtonEx();
			// 
			// routediff_label
			// 
			routediff_label.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			routediff_label.Location = new System.Drawing.Point(14, 31);
			routediff_label.Size = new System.Drawing.Size(137, 14);
			routediff_label.Text = "Entfernungsdifferenz (Luftlinie)";
			// 
			// startpos
			// 
			startpos.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			startpos.Location = new System.Drawing.Point(9, 116);
			startpos.Size = new System.Drawing.Size(98, 29);
			startpos.Text = "akdlsksadjlaks";
			// 
			// curpos
			// 
			curpos.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			curpos.Location = new System.Drawing.Point(134, 117);
			curpos.Size = new System.Drawing.Size(98, 29);
			curpos.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label1
			// 
			label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			label1.Location = new System.Drawing.Point(156, 31);
			label1.Size = new System.Drawing.Size(76, 14);
			label1.Text = "Streckeninformation";
			label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// startheight_label
			// 
			startheight_label.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			startheight_label.Location = new System.Drawing.Point(9, 101);
			startheight_label.Size = new System.Drawing.Size(98, 14);
			startheight_label.Text = "akdlsksadjlaks";
			// 
			// curheight_label
			// 
			curheight_label.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			curheight_label.Location = new System.Drawing.Point(134, 101);
			curheight_label.Size = new System.Drawing.Size(98, 14);
			curheight_label.TextAlign = System.Drawing.ContentAlignment.TopRight;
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
			this.menuItem2.MenuItems.Add(this.menuItem3);
			this.menuItem2.MenuItems.Add(this.menuItem5);
			this.menuItem2.MenuItems.Add(this.menuItem26);
			this.menuItem2.MenuItems.Add(this.menuItem8);
			this.menuItem2.MenuItems.Add(this.menuItem21);
			// ON 2009-11-14
			this.menuItem2.MenuItems.Add(this.menuItem25);
			// END ON 2009-11-14
			this.menuItem2.MenuItems.Add(this.menuItem18);
			// ON 2008-10-16
			this.menuItem2.MenuItems.Add(this.menuItem19);
			// END ON 2008-10-16
			// ON 2008-11-09
			this.menuItem2.MenuItems.Add(this.menuItem20);
			// END ON 2008-11-09
			this.menuItem2.MenuItems.Add(this.menuItem14);
			// ON 2008-12-24
			this.menuItem2.MenuItems.Add(this.menuItem23);
			this.menuItem2.MenuItems.Add(this.menuItem24);
			this.menuItem2.MenuItems.Add(this.menuItem22);
			// END ON 2008-12-24
			this.menuItem2.Text = "Menu";
			// 
			// menuItem3
			// 
			this.menuItem3.MenuItems.Add(this.menuItem4);
			this.menuItem3.Text = "Export";
			// 
			// menuItem4
			// 
			this.menuItem4.Text = "Google Earth (KML)";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.MenuItems.Add(this.menuItem6);
			this.menuItem5.MenuItems.Add(this.menuItem17);
			this.menuItem5.MenuItems.Add(this.menuItem7);
			this.menuItem5.Text = "Längensystem";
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
			// menuItem26
			// 
			this.menuItem26.MenuItems.Add(this.menuItem27);
			this.menuItem26.MenuItems.Add(this.menuItem32);
			this.menuItem26.MenuItems.Add(this.menuItem31);
			this.menuItem26.MenuItems.Add(this.menuItem28);
			this.menuItem26.MenuItems.Add(this.menuItem30);
			this.menuItem26.Text = "Koordinatensystem";
			// 
			// menuItem27
			// 
			this.menuItem27.Text = "Standard";
			this.menuItem27.Click += new System.EventHandler(this.menuItem27_Click);
			// 
			// menuItem32
			// 
			this.menuItem32.Text = "Standard (DM)";
			this.menuItem32.Click += new System.EventHandler(this.menuItem32_Click);
			// 
			// menuItem31
			// 
			this.menuItem31.Text = "Standard (D)";
			this.menuItem31.Click += new System.EventHandler(this.menuItem31_Click);
			// 
			// menuItem28
			// 
			this.menuItem28.Text = "UTM";
			this.menuItem28.Click += new System.EventHandler(this.menuItem28_Click);
			// 
			// menuItem30
			// 
			this.menuItem30.Text = "Maidenhead";
			this.menuItem30.Click += new System.EventHandler(this.menuItem30_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.MenuItems.Add(this.menuItem13);
			this.menuItem8.MenuItems.Add(this.menuItem15);
			this.menuItem8.MenuItems.Add(this.menuItem16);
			this.menuItem8.MenuItems.Add(this.menuItem9);
			this.menuItem8.MenuItems.Add(this.menuItem10);
			this.menuItem8.MenuItems.Add(this.menuItem11);
			this.menuItem8.MenuItems.Add(this.menuItem12);
			this.menuItem8.Text = "Auto-Timestamps";
			// 
			// menuItem13
			// 
			this.menuItem13.Text = "Auto-Timestamps off";
			this.menuItem13.Click += new System.EventHandler(this.menuItem13_Click);
			// 
			// menuItem15
			// 
			this.menuItem15.Text = "every 10 Seconds";
			this.menuItem15.Click += new System.EventHandler(this.menuItem15_Click);
			// 
			// menuItem16
			// 
			this.menuItem16.Text = "every 30 Seconds";
			this.menuItem16.Click += new System.EventHandler(this.menuItem16_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Text = "every 1 Minute";
			this.menuItem9.Click += new System.EventHandler(this.menuItem9_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Text = "every 10 Minutes";
			this.menuItem10.Click += new System.EventHandler(this.menuItem10_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Text = "every 30 Minutes";
			this.menuItem11.Click += new System.EventHandler(this.menuItem11_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.Text = "every 60 Minutes";
			this.menuItem12.Click += new System.EventHandler(this.menuItem12_Click);
			// 
			// menuItem21
			// 
			this.menuItem21.Text = "-";
			// ON 2009-11-14
			// 
			// menuItem25
			// 
			this.menuItem25.Text = "Show signal strength";
			this.menuItem25.Click += new System.EventHandler(this.menuItem25_Click);
			// END ON 2009-11-14
			// 
			// menuItem18
			// 
			this.menuItem18.Text = "Notify satfix";
			this.menuItem18.Click += new System.EventHandler(this.menuItem18_Click);
			// 
			// menuItem19
			// 
			this.menuItem19.Text = "Show ground lengths";
			this.menuItem19.Click += new System.EventHandler(this.menuItem19_Click);
			// 
			// menuItem20
			// 
			this.menuItem20.Text = "-";
			// 
			// menuItem14
			// 
			this.menuItem14.Text = "Turn display off";
			this.menuItem14.Click += new System.EventHandler(this.menuItem14_Click);
			// 
			// menuItem23
			// 
			this.menuItem23.Text = "-";
			// 
			// menuItem24
			// 
			this.menuItem24.Text = "Reset measure";
			this.menuItem24.Click += new System.EventHandler(this.menuItem24_Click);
			// 
			// menuItem22
			// 
			this.menuItem22.Text = "Stop measure";
			this.menuItem22.Click += new System.EventHandler(this.menuItem22_Click);
			// 
			// label2
			// 
			label2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			label2.Location = new System.Drawing.Point(0, -2);
			label2.Size = new System.Drawing.Size(168, 25);
			label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// overallroute_label
			// 
			overallroute_label.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			overallroute_label.Location = new System.Drawing.Point(156, 78);
			overallroute_label.Size = new System.Drawing.Size(76, 14);
			overallroute_label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// routediffvalue_label
			// 
			routediffvalue_label.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
			routediffvalue_label.Location = new System.Drawing.Point(9, 49);
			routediffvalue_label.Size = new System.Drawing.Size(83, 35);
			routediffvalue_label.Text = "2000km";
			routediffvalue_label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// heightdiffvalue_label
			// 
			heightdiffvalue_label.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			heightdiffvalue_label.Location = new System.Drawing.Point(93, 60);
			heightdiffvalue_label.Size = new System.Drawing.Size(50, 32);
			heightdiffvalue_label.Text = "2000km";
			heightdiffvalue_label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// routelenvalue_label
			// 
			routelenvalue_label.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			routelenvalue_label.Location = new System.Drawing.Point(156, 49);
			routelenvalue_label.Size = new System.Drawing.Size(76, 28);
			routelenvalue_label.Text = "2000km";
			routelenvalue_label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// speedvalue_label
			// 
			speedvalue_label.Location = new System.Drawing.Point(0, 11);
			speedvalue_label.Size = new System.Drawing.Size(93, 14);
			speedvalue_label.Text = "2000km";
			// 
			// headingvalue_label
			// 
			headingvalue_label.Location = new System.Drawing.Point(99, 11);
			headingvalue_label.Size = new System.Drawing.Size(67, 14);
			headingvalue_label.Text = "2000km";
			headingvalue_label.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// waypoint_button
			// 
			this.waypoint_button.BackColor = System.Drawing.Color.FromArgb(200, 100, 50);
			this.waypoint_button.Location = new System.Drawing.Point(3, 154);
			this.waypoint_button.Size = new System.Drawing.Size(116, 30);
			this.waypoint_button.Text = "+ Wegpunkt";
			this.waypoint_button.Click += new System.EventHandler(this.waypoint_button_Click);
			// 
			// button1
			// 
			this.button1.BackColor = System.Drawing.Color.FromArgb(200, 100, 50);
			this.button1.Location = new System.Drawing.Point(122, 154);
			this.button1.Size = new System.Drawing.Size(115, 30);
			this.button1.Text = "Add timestamp";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// listBox1
			// 
			this.listBox1.BackColor = System.Drawing.Color.FromArgb(200, 225, 225);
			this.listBox1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.listBox1.ForeColor = System.Drawing.Color.FromArgb(0, 25, 25);
			this.listBox1.Location = new System.Drawing.Point(-1, 187);
			this.listBox1.Size = new System.Drawing.Size(242, 80);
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
			// MeteringForm
			// 
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(button1);
			this.Controls.Add(listBox1);
			this.Controls.Add(headingvalue_label);
			this.Controls.Add(speedvalue_label);
			this.Controls.Add(routelenvalue_label);
			this.Controls.Add(heightdiffvalue_label);
			this.Controls.Add(routediffvalue_label);
			this.Controls.Add(overallroute_label);
			this.Controls.Add(label2);
			this.Controls.Add(curheight_label);
			this.Controls.Add(startheight_label);
			this.Controls.Add(this.waypoint_button);
			this.Controls.Add(label1);
			this.Controls.Add(curpos);
			this.Controls.Add(startpos);
			this.Controls.Add(gpsstatus_button);
			this.Controls.Add(routediff_label);
			this.Menu = this.mainMenu1;
			this.Text = "GPSmeter";
			this.Resize += new System.EventHandler(this.MeteringForm_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MeteringForm_Closing);

		}
		#endregion
		
		/// <summary>
		/// Records the waypoint count before the dialog, so the later steps run only if the dialog
		/// actually added a waypoint. Cancelling leaves everything unchanged.
		/// </summary>
		private void waypoint_button_Click(object sender, System.EventArgs e)
		{
			if (GPSmeterPPC.gpsmanager.gotfix)
			{
				int Nwp = GPSmeterPPC.datamanager.waypoints.Count;
				AddWaypointForm aw = new AddWaypointForm(new Position(GPSmeterPPC.gpsmanager.Longitude, GPSmeterPPC.gpsmanager.Latitude, GPSmeterPPC.gpsmanager.Altitude));
				aw.ShowDialog();
				aw.Dispose();
				if (GPSmeterPPC.datamanager.waypoints.Count > Nwp)
				{
					// Calculate the beelinelength
					if (GPSmeterPPC.datamanager.waypoints.Count > 0)
					{
						// The new waypoint becomes the reference at once, so right after adding it
						// at the current spot the beeline and height difference are close to 0.
						entfernung = GPSmeterPPC.datamanager.CalculateDistance(((Position)GPSmeterPPC.datamanager.waypoints[GPSmeterPPC.datamanager.waypoints.Count - 1]).latitude, ((Position)GPSmeterPPC.datamanager.waypoints[GPSmeterPPC.datamanager.waypoints.Count - 1]).longitude, GPSmeterPPC.gpsmanager.Latitude, GPSmeterPPC.gpsmanager.Longitude);
						hoehendiff = GPSmeterPPC.gpsmanager.Altitude - ((Position)GPSmeterPPC.datamanager.waypoints[GPSmeterPPC.datamanager.waypoints.Count - 1]).altitude;
					}
					else
					{
						entfernung = GPSmeterPPC.datamanager.CalculateDistance(GPSmeterPPC.datamanager.startposition.latitude, GPSmeterPPC.datamanager.startposition.longitude, GPSmeterPPC.gpsmanager.Latitude, GPSmeterPPC.gpsmanager.Longitude);
						hoehendiff = GPSmeterPPC.gpsmanager.Altitude - GPSmeterPPC.datamanager.startposition.altitude;
					}

					// The leg starts at the previous waypoint, or at the start position for the
					// first waypoint. For example, with 3 waypoints the leg runs from waypoints[1]
					// to waypoints[2].
					Position legstart;
					if (GPSmeterPPC.datamanager.waypoints.Count > 1)
						legstart = (Position)GPSmeterPPC.datamanager.waypoints[GPSmeterPPC.datamanager.waypoints.Count - 2];
					else
						legstart = GPSmeterPPC.datamanager.startposition;
					// The newest entry is cast to Waypoint here for its name, while the other
					// reads cast entries to Position.
					Waypoint lastwaypoint = (Waypoint)GPSmeterPPC.datamanager.waypoints[GPSmeterPPC.datamanager.waypoints.Count - 1];
					// The altitude difference is passed as the fifth argument, along with both end
					// points' latitude and longitude.
					double partialrouteLength = GPSmeterPPC.datamanager.CalculateLineDistance(legstart.latitude, legstart.longitude, lastwaypoint.latitude, lastwaypoint.longitude, lastwaypoint.altitude - legstart.altitude);
					// Add waypoint indicator
					
					// ON 2009-02-23

					listBox1.Items.Insert(0, DateTime.Now.ToShortTimeString() + " " + lastwaypoint.name + " " + DataManagerClass.FormatLengthView(partialrouteLength, false,false));

					// END ON 2009-02-23

					

				}
			}
			else
				MessageBox.Show(LanguageManagerClass.GetText("No satellite fix!"), LanguageManagerClass.GetText("Caution!"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

		}

		/// <summary>
		/// Orientation is decided from the primary screen's bounds, not from the form's own size.
		/// </summary>
		private void MeteringForm_Resize(object sender, System.EventArgs e)
		{
			// ON 2008-11-07 bugfix orientation retrieval through Screen instead of SystemParameters
			if (Screen.PrimaryScreen.Bounds.Width == Screen.PrimaryScreen.Bounds.Height)
				Square();
			else if (Screen.PrimaryScreen.Bounds.Width > Screen.PrimaryScreen.Bounds.Height)
				Landscape();
			else
				Portrait();
			// END ON 2008-11-07
		}

		/// <summary>
		/// Each modal dialog here is created, shown, and disposed once ShowDialog returns.
		/// </summary>
		private void gpsstatus_button_Click(object sender, System.EventArgs e)
		{
			GPSStatusForm frmStatus = new GPSStatusForm();
			frmStatus.ShowDialog();
			frmStatus.Dispose();
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			ExportGoogleKMLForm ge = new ExportGoogleKMLForm();
			ge.ShowDialog();
			ge.Dispose();
		}

		/// <summary>
		/// The unit handlers only change the setting and the check marks. The labels are rewritten
		/// in the new units on the next WorkerUpdate pass.
		/// </summary>
		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			ConfigManagerClass.unitsystem = "metric";
			SetCheckboxes();
		}

		private void menuItem7_Click(object sender, System.EventArgs e)
		{
			ConfigManagerClass.unitsystem = "usuk";
			SetCheckboxes();
		}

		private void menuItem17_Click(object sender, System.EventArgs e)
		{
			ConfigManagerClass.unitsystem = "nautic";
			SetCheckboxes();
		}

		/// <summary>
		/// The same instance is shown each time; it is not disposed here.
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			mf2.ShowDialog();
		}

		/// <summary>
		/// Each interval handler stores the interval in seconds and resets tscounter, so the next
		/// timestamp comes one full interval after the choice.
		/// </summary>
		private void menuItem13_Click(object sender, System.EventArgs e)
		{
			ConfigManagerClass.timestamps = 0;
			tscounter = 0;
			SetCheckboxes();
		}

		private void menuItem15_Click(object sender, System.EventArgs e)
		{
			ConfigManagerClass.timestamps = 10;
			tscounter = 0;
			SetCheckboxes();
		}

		private void menuItem16_Click(object sender, System.EventArgs e)
		{
			ConfigManagerClass.timestamps = 30;
			tscounter = 0;
			SetCheckboxes();
		}

		private void menuItem9_Click(object sender, System.EventArgs e)
		{
			ConfigManagerClass.timestamps = 60;
			tscounter = 0;
			SetCheckboxes();
		}

		private void menuItem10_Click(object sender, System.EventArgs e)
		{
			ConfigManagerClass.timestamps = 600;
			tscounter = 0;
			SetCheckboxes();
		}

		private void menuItem11_Click(object sender, System.EventArgs e)
		{
			ConfigManagerClass.timestamps = 1800;
			tscounter = 0;
			SetCheckboxes();
		}

		private void menuItem12_Click(object sender, System.EventArgs e)
		{
			ConfigManagerClass.timestamps = 3600;
			tscounter = 0;
			SetCheckboxes();
		}

		private void MeteringForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// When the pass limit has already cleared updateme, this prompt is skipped and the
			// form closes without asking.
			if(updateme)
			{
				DialogResult usr_response = MessageBox.Show(LanguageManagerClass.GetText("Do you really want to cancel this measurement?"), LanguageManagerClass.GetText("Question"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
				// No is also the default button (Button2), so a careless confirm keeps the
				// measurement running.
				if (usr_response == DialogResult.No)
					e.Cancel = true;
				else
				{
					// Clearing updateme ends the Runner loop after its current pass.
					updateme = false;
				}
			}
			// mf2 is disposed on every way out, the trial limit's too, because menuItem1 only
			// shows it and never disposes it.
			if (!e.Cancel)
				mf2.Dispose();
		}

		// ON 2008-10-09 added Add timestamp button
		private void button1_Click(object sender, System.EventArgs e)
		{
			if (GPSmeterPPC.gpsmanager.gotfix)
			{
				// The sound plays only for this manual path. Timestamps from Runner call
				// AddTimestamp directly and play no sound.
				ConfigManagerClass.PlaySound("AddTimestamp.wav");
				AddTimestamp();
			}
			else
				MessageBox.Show(LanguageManagerClass.GetText("No satellite fix!"), LanguageManagerClass.GetText("Caution!"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
		}
		// END ON 2008-10-09

		private void menuItem18_Click(object sender, System.EventArgs e)
		{
			// The toggle handlers flip a ConfigManagerClass flag and let SetCheckboxes mirror it
			// in the menu.
			ConfigManagerClass.satfixsound = !ConfigManagerClass.satfixsound;
			SetCheckboxes();
		}

		// ON 2008-10-16
		private void menuItem19_Click(object sender, System.EventArgs e)
		{
			ConfigManagerClass.showgndroutes = !ConfigManagerClass.showgndroutes;
			SetCheckboxes();
		}
		// END ON 2008-10-16

		// ON 2008-11-30
		private void menuItem14_Click(object sender, System.EventArgs e)
		{
			// The menu item's only action is Video.PowerOff; the measuring thread is not paused or
			// changed here.
			Video.PowerOff();
		}
		// END ON 2008-11-30

		// ON 2008-12-24
		private void menuItem22_Click(object sender, System.EventArgs e)
		{
			// Close raises MeteringForm_Closing, so the user is asked to confirm here like with
			// any other close.
			this.Close();
		}
		// END ON 2008-12-24

		// ON 2009-01-02 Enhanced version with more info
		private void menuItem24_Click(object sender, System.EventArgs e)
		{
			// No is the default button, so confirming takes an explicit Yes.
			DialogResult usr_response = MessageBox.Show(LanguageManagerClass.GetText("Do you really want to reset all values? All route data will be lost!"), LanguageManagerClass.GetText("Question"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
			if (usr_response == DialogResult.Yes)
			{
				// The current GPS position becomes the new start of the route, and ResetValues
				// then redraws the labels and restarts the log.
				GPSmeterPPC.datamanager.ResetRoute(GPSmeterPPC.gpsmanager.Longitude, GPSmeterPPC.gpsmanager.Latitude, GPSmeterPPC.gpsmanager.Altitude);
				ResetValues();
			}

		}
		// END ON 2009-01-02

		// ON 2009-11-14
		private void menuItem25_Click(object sender, System.EventArgs e)
		{
			ConfigManagerClass.showsigstrenbar = !ConfigManagerClass.showsigstrenbar;
			SetCheckboxes();
		}
		// END ON 2009-11-14

		// ON 2010-01-02

		private void menuItem27_Click(object sender, EventArgs e)
		{
			// The value stored here is not one of SetCheckboxes' named cases, so it falls to the
			// default and checks menuItem27.
			ConfigManagerClass.coordformat = "";
			SetCheckboxes();
		}

		private void menuItem30_Click(object sender, EventArgs e)
		{
			ConfigManagerClass.coordformat = "MH";
			SetCheckboxes();
		}

		private void menuItem28_Click(object sender, EventArgs e)
		{
			ConfigManagerClass.coordformat = "UTM";
			SetCheckboxes();
		}

		private void menuItem31_Click(object sender, EventArgs e)
		{
			ConfigManagerClass.coordformat = "D";
			SetCheckboxes();
		}

		private void menuItem32_Click(object sender, EventArgs e)
		{
			ConfigManagerClass.coordformat = "DM";
			SetCheckboxes();
		}
		// END ON 2010-01-02
	}
}
