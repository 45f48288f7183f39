/*
 * Main window of a Pocket PC GPS measuring program. The constructor loads texts and config, builds
 * the controls and starts a background thread. Every 100 ms that thread marshals WorkerUpdate onto
 * the UI thread, which mirrors the connection state of the shared static gpsmanager. The Measure
 * command is gated in order by connection, satellite fix and registration state. When it passes,
 * it seeds the static datamanager from the current position and opens the metering dialog. Exit
 * saves the config, stops the thread and waits for it, closes the port, then ends the application.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace GPSmeterPPC
{
	public class GPSmeterPPC : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MainMenu mainMenu1;
		/// <summary>
		/// Static so other forms can reach the same GPS connection. It is created once, in the
		/// constructor.
		/// </summary>
		public static GPSDataManager_OpenNETCF gpsmanager;

		/// <summary>
		/// Reapplies every localized caption plus the registration and version labels. It runs
		/// after a language change or the registration dialog, so the form reflects the current
		/// state without being rebuilt.
		/// </summary>
		private void ReformatForm()
		{
			connect_button.Text = LanguageManagerClass.GetText("Connect to GPS");

			this.menuItem1.Text = LanguageManagerClass.GetText("Menu");
			this.menuItem6.Text = LanguageManagerClass.GetText("Registration");
			this.menuItem4.Text = LanguageManagerClass.GetText("Language");
			this.menuItem5.Text = LanguageManagerClass.GetText("About");
			this.menuItem2.Text = LanguageManagerClass.GetText("Exit");
			this.label3.Text = LanguageManagerClass.GetText("GPS receiver settings");
            this.menuItem11.Text = LanguageManagerClass.GetText("Measure"); 

			if(ConfigManagerClass.IsRegistered)
			{
				reg_label.Text = LanguageManagerClass.GetText("unlocked version");
				reg_label.ForeColor = Color.FromArgb(175,200,200);
			}
			else
			{
				reg_label.Text = LanguageManagerClass.GetText("restricted version");
				reg_label.ForeColor = Color.Red;
			}

			version_label.Text = ConfigManagerClass.version_short;
			version_label.ForeColor = Color.FromArgb(150,175,175);
		}

		private System.Threading.Thread mythread;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem9;
		private OpenNETCF.Windows.Forms.ButtonEx gpsstatus_button;


		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.Label reg_label;
		private System.Windows.Forms.Label version_label;
		private OpenNETCF.Windows.Forms.ButtonEx dorsavia_button;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.ComboBox comboBox2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button connect_button;
        private System.Windows.Forms.MenuItem menuItem11;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.MenuItem menuItem12;

		/// <summary>
		/// Volatile because the worker thread reads it while the UI thread clears it. It also tells
		/// GPSmeterPPC_Closing whether the exit handler has already run.
		/// </summary>
		private volatile bool updatethread = false;
		/// <summary>
		/// While true, the combo box handlers ignore selection changes. Setting SelectedItem from
		/// gpsmanager in the constructor therefore does not close the port or write the values
		/// back.
		/// </summary>
		private bool isconstructor = false;
		public GPSmeterPPC()
		{
			LanguageManagerClass.LoadLocalizations();
			SplashForm sform = new SplashForm();
			sform.Show();
			sform.Update();
			sform.SetInfotext(LanguageManagerClass.GetText("Loading config data..."));
			
			gpsmanager = new GPSDataManager_OpenNETCF();
			ConfigManagerClass.LoadConfigData();

			sform.SetInfotext(LanguageManagerClass.GetText("Launching program..."));

			InitializeComponent();
			ReformatForm();

			isconstructor = true;
			comboBox1.SelectedItem = gpsmanager.SerialPort;
			// The items are strings, so the integer baud rate is converted to match: 4800 selects
			// "4800".
			comboBox2.SelectedItem = gpsmanager.BaudRate.ToString();
            connect_button.ForeColor = ConfigManagerClass.ButtonForeColor;
			connect_button.BackColor = ConfigManagerClass.ButtonBackColor;
			isconstructor = false;

			updatethread = true;
			mythread = new System.Threading.Thread(new System.Threading.ThreadStart(Runner));
			// Control.Invoke needs a window handle, so the handle is forced before the thread
			// starts calling Invoke in Runner.
			CreateHandle();
			mythread.Start();

			sform.Close();
			sform = null;

			if (!ConfigManagerClass.IsRegistered)
				ConfigManagerClass.ShowUnregRestrictionMessageBox();
		}
		
		/// <summary>
		/// Picks the background by screen shape. For example, 240x320 is taller than wide, so
		/// mainbg.gif is used. The bitmap is loaded on each paint and disposed right after drawing.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			System.Drawing.Image bkgr=null;
			if(Screen.PrimaryScreen.Bounds.Width==Screen.PrimaryScreen.Bounds.Height)
				bkgr = new System.Drawing.Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeterPPC._graphics.mainbg_square.gif"));
            else if(Screen.PrimaryScreen.Bounds.Width>Screen.PrimaryScreen.Bounds.Height)
                bkgr = new System.Drawing.Bitmap( Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeterPPC._graphics.mainbg_landscape.gif"));
			else
                bkgr = new System.Drawing.Bitmap( Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeterPPC._graphics.mainbg.gif"));

			e.Graphics.DrawImage(bkgr,0,0);
			bkgr.Dispose();
		}

		/// <summary>
		/// Invoke blocks until WorkerUpdate has run on the UI thread. The loop therefore polls
		/// about ten times a second. Clearing mythread at the end is the signal menuItem2_Click
		/// waits for.
		/// </summary>
		private void Runner()
		{
			while(updatethread)
			{
				System.Windows.Forms.Application.DoEvents();
				this.Invoke(new System.EventHandler(this.WorkerUpdate));
				System.Threading.Thread.Sleep(100);
			}
			mythread = null;
		}


		/// <summary>
		/// The button caption toggles with the connection, and the GPS status dialog can only be
		/// opened while connected.
		/// </summary>
		public void WorkerUpdate(System.Object sender, System.EventArgs e)
		{
			if(gpsmanager.isconnected)
			{
				connect_button.Text = LanguageManagerClass.GetText("Disconnect GPS");
				gpsstatus_button.Enabled=true;
			}
			else
			{
				connect_button.Text = LanguageManagerClass.GetText("Connect to GPS");
				gpsstatus_button.Enabled=false;
			}

			ConfigManagerClass.SetGPSStatusButton(gpsstatus_button);
		}

		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.reg_label = new System.Windows.Forms.Label();
			this.version_label = new System.Windows.Forms.Label();
			this.connect_button = new System.Windows.Forms.Button();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.comboBox2 = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.dorsavia_button = new OpenNETCF.Windows.Forms.ButtonEx();
			this.gpsstatus_button = new OpenNETCF.Windows.Forms.ButtonEx();
			// 
			// mainMenu
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem11);
			this.mainMenu1.MenuItems.Add(this.menuItem1);

			this.menuItem11.Text = "Messen";
			this.menuItem11.Click += new System.EventHandler(this.menuItem11_Click);

			this.menuItem1.MenuItems.Add(this.menuItem6);
			this.menuItem1.MenuItems.Add(this.menuItem3);
			this.menuItem1.MenuItems.Add(this.menuItem4);
			this.menuItem1.MenuItems.Add(this.menuItem12);
			this.menuItem1.MenuItems.Add(this.menuItem5);
			this.menuItem1.MenuItems.Add(this.menuItem2);
			this.menuItem1.Text = "Menu";

			this.menuItem6.Text = "Registrierung";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);

			this.menuItem3.Text = "-";

			this.menuItem4.MenuItems.Add(this.menuItem8);
			this.menuItem4.MenuItems.Add(this.menuItem9);
			this.menuItem4.Text = "Sprache";

			this.menuItem8.Text = "deutsch";
			this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click);

			this.menuItem9.Text = "english";
			this.menuItem9.Click += new System.EventHandler(this.menuItem9_Click);

			this.menuItem12.Text = "-";

			this.menuItem5.Text = "Über";
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);

			this.menuItem2.Text = "Beenden";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// reg_label
			// 
			this.reg_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.reg_label.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(175)), ((System.Byte)(175)));
			this.reg_label.Location = new System.Drawing.Point(2, 5);
			this.reg_label.Size = new System.Drawing.Size(157, 13);
			this.reg_label.Text = "registrierte Version";
			// 
			// version_label
			// 
			this.version_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.version_label.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(175)), ((System.Byte)(175)));
			this.version_label.Location = new System.Drawing.Point(167, 5);
			this.version_label.Size = new System.Drawing.Size(71, 13);
			this.version_label.Text = "Version 3.1";
			this.version_label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// connect_button
			// 
			this.connect_button.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(125)), ((System.Byte)(150)), ((System.Byte)(150)));
			this.connect_button.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.connect_button.ForeColor = System.Drawing.Color.Black;
			this.connect_button.Location = new System.Drawing.Point(11, 126);
			this.connect_button.Size = new System.Drawing.Size(218, 35);
			this.connect_button.Text = "GPS Verbindung aufbauen";
			this.connect_button.Click += new System.EventHandler(this.connect_button_Click);
			// 
			// comboBox1
			// 
			this.comboBox1.Items.Add("COM0");
			this.comboBox1.Items.Add("COM1");
			this.comboBox1.Items.Add("COM2");
			this.comboBox1.Items.Add("COM3");
			this.comboBox1.Items.Add("COM4");
			this.comboBox1.Items.Add("COM5");
			this.comboBox1.Items.Add("COM6");
			this.comboBox1.Items.Add("COM7");
			this.comboBox1.Items.Add("COM8");
			this.comboBox1.Items.Add("COM9");
			this.comboBox1.Items.Add("COM10");
			this.comboBox1.Items.Add("COM11");
			this.comboBox1.Items.Add("COM12");
			this.comboBox1.Items.Add("COM13");
			this.comboBox1.Items.Add("COM14");
			this.comboBox1.Items.Add("COM15");
			this.comboBox1.Location = new System.Drawing.Point(100, 73);
			this.comboBox1.Size = new System.Drawing.Size(115, 22);
			this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged_1);
			// 
			// comboBox2
			// 
			this.comboBox2.Items.Add("1200");
			this.comboBox2.Items.Add("2400");
			this.comboBox2.Items.Add("4800");
			this.comboBox2.Items.Add("9600");
			this.comboBox2.Items.Add("14400");
			this.comboBox2.Items.Add("19200");
			this.comboBox2.Items.Add("38400");
			this.comboBox2.Items.Add("57600");
			this.comboBox2.Items.Add("115200");
			this.comboBox2.Location = new System.Drawing.Point(100, 97);
			this.comboBox2.Size = new System.Drawing.Size(115, 22);
			this.comboBox2.SelectedIndexChanged += new System.EventHandler(this.comboBox2_SelectedIndexChanged_1);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label2.Location = new System.Drawing.Point(31, 100);
			this.label2.Size = new System.Drawing.Size(65, 16);
			this.label2.Text = "Baud:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point(31, 76);
			this.label1.Size = new System.Drawing.Size(65, 16);
			this.label1.Text = "COM-Port:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(15, 41);
			this.label3.Size = new System.Drawing.Size(200, 17);
			this.label3.Text = "GPS receiver settings";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(225)), ((System.Byte)(225)));
			this.panel1.Controls.Add(this.version_label);
			this.panel1.Controls.Add(this.reg_label);
			this.panel1.Location = new System.Drawing.Point(0, 166);
			this.panel1.Size = new System.Drawing.Size(240, 19);
			// 
			// dorsavia_button
			// 
			this.dorsavia_button.AutoSize = false;
			this.dorsavia_button.BackgroundImage = ((System.Drawing.Image)(new System.ComponentModel.ComponentResourceManager(typeof(GPSmeterPPC)).GetObject("dorsavia_button.BackgroundImage")));
			this.dorsavia_button.Location = new System.Drawing.Point(3, 3);
			this.dorsavia_button.Size = new System.Drawing.Size(20, 20);
			this.dorsavia_button.Tag = null;
			this.dorsavia_button.Click += new System.EventHandler(this.dorsavia_button_Click);
			// 
			// gpsstatus_button
			// 
			this.gpsstatus_button.AutoSize = false;
			this.gpsstatus_button.BackColor = System.Drawing.Color.White;
			this.gpsstatus_button.BackgroundImage = null;
			this.gpsstatus_button.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.gpsstatus_button.ForeColor = System.Drawing.Color.Black;
			this.gpsstatus_button.Location = new System.Drawing.Point(172, 1);
			this.gpsstatus_button.Size = new System.Drawing.Size(40, 23);
			this.gpsstatus_button.Tag = null;
			this.gpsstatus_button.Text = "3";
			this.gpsstatus_button.Click += new System.EventHandler(this.gpsstatus_button_Click);
			// 
			// GPSmeterPPC
			// 
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.comboBox1);
			this.Controls.Add(this.comboBox2);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.dorsavia_button);
			this.Controls.Add(this.connect_button);
			this.Controls.Add(this.gpsstatus_button);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Text = "GPSmeter";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.GPSmeterPPC_Closing);
		}

		/// <summary>
		/// Null until the first measurement. It is replaced on each Measure click before
		/// MeteringForm opens.
		/// </summary>
		public static DataManagerClass datamanager=null;

		private static void Main() 
		{
			Application.Run(new GPSmeterPPC());
		}

		/// <summary>
		/// Closing goes through the Exit handler, so the config is saved and the port closed on
		/// every way out. Application.Exit raises Closing again, and that second time the handler
		/// has already run.
		/// </summary>
		private void GPSmeterPPC_Closing(System.Object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(updatethread)
				this.menuItem2_Click(sender,e);
		}

		/// <summary>
		/// Toggles the connection. A failed open only shows a message, and the button text then
		/// follows on the next WorkerUpdate pass.
		/// </summary>
		private void connect_button_Click(object sender, System.EventArgs e)
		{
			if(gpsmanager.isconnected)
				gpsmanager.ClosePort();
			else
			{
				try
				{
					gpsmanager.OpenPort();
				}
				catch(Exception)
				{
					MessageBox.Show(LanguageManagerClass.GetText("Cannot establish connection to GPS receiver!"),LanguageManagerClass.GetText("Error!"),MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1 );
				}
			}
		}

		/// <summary>
		/// The config is saved before anything is torn down. Clearing updatethread ends the worker
		/// loop and makes a later Closing event skip this handler.
		/// </summary>
		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			ConfigManagerClass.SaveConfigData();
			updatethread = false;
			// A pass of Runner that has already started invokes once more, so its Invoke is
			// handled here until Runner ends and clears mythread, before Exit destroys the window.
			while(mythread != null)
				Application.DoEvents();

			// The port is closed only after the worker thread has finished, so no further
			// WorkerUpdate reads the manager.
			if(gpsmanager.isconnected)
				gpsmanager.ClosePort();

			Application.Exit();

		}

		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			AboutForm aboutform = new AboutForm();
			aboutform.ShowDialog();
			aboutform.Dispose();
		}

		private void menuItem8_Click(object sender, System.EventArgs e)
		{
			// Only the stored language code changes here; ReformatForm then relabels the form.
			ConfigManagerClass.lang = "DE";
			this.ReformatForm();
		}

		private void menuItem9_Click(object sender, System.EventArgs e)
		{
			ConfigManagerClass.lang = "EN";
			this.ReformatForm();
		}

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			// The config is reloaded before the dialog opens. ReformatForm afterwards updates the
			// registration label to the dialog's outcome.
			ConfigManagerClass.LoadConfigData();
			RegisterForm regform = new RegisterForm();
			regform.ShowDialog();
			regform.Dispose();
			this.ReformatForm();
		}

		private void gpsstatus_button_Click(object sender, System.EventArgs e)
		{
			GPSStatusForm gpsform = new GPSStatusForm();
			gpsform.ShowDialog();
			gpsform.Dispose();
		}

		private void dorsavia_button_Click(object sender, System.EventArgs e)
		{
			ConfigManagerClass.ShowDorsaViaInfo();
		}

		/// <summary>
		/// Measuring requires a connection and a fix. A restricted version may still measure while
		/// schon_gemessen is false. Otherwise the restriction message appears. Each allowed run
		/// builds a new DataManagerClass from the longitude, latitude and altitude at the moment of
		/// the click.
		/// </summary>
		private void menuItem11_Click(object sender, System.EventArgs e)
		{
			if(gpsmanager.isconnected)
				if(gpsmanager.gotfix)
				{
					if(ConfigManagerClass.IsRegistered)
					{
						datamanager = new DataManagerClass(gpsmanager.Longitude, gpsmanager.Latitude,gpsmanager.Altitude);
						MeteringForm form = new MeteringForm();
						form.ShowDialog();
						form.Dispose();
					}
					else
					{
						if(ConfigManagerClass.schon_gemessen)
							ConfigManagerClass.ShowUnregRestrictionMessageBox();
						else
						{
							datamanager = new DataManagerClass(gpsmanager.Longitude, gpsmanager.Latitude,gpsmanager.Altitude);
							MeteringForm form = new MeteringForm();
							form.ShowDialog();
							form.Dispose();
						}
					}
				}
				else
					MessageBox.Show(LanguageManagerClass.GetText("No satellite fix!"),LanguageManagerClass.GetText("Caution!"),MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1 );
			else
				MessageBox.Show(LanguageManagerClass.GetText("Please connect to your gps receiver first!"),LanguageManagerClass.GetText("Caution!"),MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1 );
		}

		/// <summary>
		/// Changing the port closes any open connection first, so the user must reconnect. Any
		/// exception, such as a null SelectedItem, is caught, and the setting stays as it was.
		/// </summary>
		private void comboBox1_SelectedIndexChanged_1(object sender, System.EventArgs e)
		{
			try
			{
				if(!isconstructor)
				{
					if(gpsmanager.isconnected)
						gpsmanager.ClosePort();

					gpsmanager.SerialPort = ((string)comboBox1.SelectedItem).Trim();
				}
			}
			catch(Exception)
			{
			}

		}

		private void comboBox2_SelectedIndexChanged_1(object sender, System.EventArgs e)
		{
			try
			{
				if(!isconstructor)
				{
					if(gpsmanager.isconnected)
						gpsmanager.ClosePort();
	
					// Parses the selected text, for example "9600" into 9600. A failure is caught,
					// leaving the previous baud rate in place.
					gpsmanager.BaudRate = Int32.Parse(((string)comboBox2.SelectedItem).Trim());
				}
			}
			catch(Exception)
			{
			}


		}
	}
}
