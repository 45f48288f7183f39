/*
 * Holds the program's settings and registration state in static fields that other code reads and
 * changes directly, and stores them in an XML file beside the executable. LoadConfigData first
 * takes the device owner name from the registry and then reads the file element by element. A
 * regcode element goes through SetRegistrationCode, which compares it with a code derived from the
 * owner name and saves the settings again. The GPS status helpers turn the fix state and PDOP of
 * the shared gpsmanager into button images, colors and a bar value.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.IO;
using OpenNETCF.Windows.Forms;
using OpenNETCF.Win32;
using System.Reflection;
using static GPSmeterPPC.GPSmeterPPC;
namespace GPSmeterPPC
{
	///<Summary>
	/// Diese Klasse verwaltet die Konfigurationsdaten und die Registrierung des Programms.
	///</Summary>
	public  class ConfigManagerClass
	{
		public static string lang = "EN";
		public static string regcode="-";
		public static string ownername="";
		public static string coordformat="";
		public static string unitsystem="metric";
		public static int device_accuracy=5;
		public static int minimum_accuracy=20;
		public static bool systemsounds=true;
		public static bool satfixsound=false;
		public static bool showgndroutes=true;
		public static bool showsigstrenbar=true;
		public static int timestamps=0;
		/// <summary>
		/// Directory of the assembly's first module plus a trailing backslash, so the config file
		/// sits next to the executable.
		/// </summary>
		private static string homepath= Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName) + "\\";
		private static string dbfile="GPSmeterPPC.cfg";

		public static int seccounter=0;
		public static bool schon_gemessen=false;
			
		public const string customversion="";
		public const string PL_prodid ="27273";
		public const string major="3";
		public const string minor="2";
		public const string productkey="4983";
		private static bool isregistered=false;
		public const string RPNstring="3 3 * 3 3 c * * + c c * + i key * + 4983 4983 * + 3 4983 3 * * + 3 3 * +";

		
		
		/// <summary>
		/// The status images are loaded once from embedded resources and shared by every button
		/// passed to SetGPSStatusButton.
		/// </summary>
		private static Image gpssignal_OK = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeterPPC._graphics._buttons.gpssignal_OK.gif"));
		private static Image gpssignal_FAIL = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeterPPC._graphics._buttons.gpssignal_FAIL.gif"));
		private static Image gpssignal_WAITING = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeterPPC._graphics._buttons.gpssignal_WARNING.gif"));
		
	
		/// <summary>
		/// ?ber diese Funktion werden wichtige Programmereignisse an den Nutzer signalisiert.
		/// </summary>
		public static void PlaySound(string filename)
		{
			// When sounds are off nothing is loaded; otherwise the embedded resource under
			// GPSmeterPPC._sounds with the given name is played.
			if(systemsounds)
			{
				Sound mysound=new Sound( System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeterPPC._sounds." + filename));
				mysound.Play();
			}
		}
		public static Color ButtonForeColor 
		{
			get { return Color.FromArgb(0,25,25);}
		}
		public static Color ButtonBackColor 
		{
			get { return Color.FromArgb(150,175,175);}
		}
		public static string version_short
		{
			// With major 3 and minor 2 this gives V3.2, or V3.2 [X] when customversion is X.
			get { if(customversion.Length>0) return "V" + major+"."+minor+" [" + customversion + "]"; else return "V" + major+"."+minor; }
		}
		public static string version_long
		{
			get { if(customversion.Length>0) return LanguageManagerClass.GetText("Version") + " " + major+"."+minor+" [" + customversion + "]";else return LanguageManagerClass.GetText("Version") + " " + major+"."+minor; }
		}
		
		/// <summary>
		/// Zeige Info über DorsaVia Company
		/// </summary>
		public static void ShowDorsaViaInfo()
		{
			MessageBox.Show(LanguageManagerClass.GetText("A product of") + "\n\nDorsaVia\neasy software for easier life\n\n" + LanguageManagerClass.GetWebsite(),LanguageManagerClass.GetText("Information"),MessageBoxButtons.OK,MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button1);
		}
		
		/// <summary>
		/// Setze GPS Status Button
		/// </summary>
		public static void SetGPSStatusButton(ButtonEx gpsstatus_button)
		{
			gpsstatus_button.ImageAlign = OpenNETCF.Drawing.ContentAlignment.MiddleLeft;
			gpsstatus_button.TextAlign = OpenNETCF.Drawing.ContentAlignment.MiddleRight; 
			// Only a connected receiver with a fix shows the satellite count: PDOP of 9 or more is
			// red, from 7 up to 9 yellow, and below 7 green, so a PDOP of 8 gives the yellow
			// image.
			if(gpsmanager.isconnected && gpsmanager.gotfix)
			{
				gpsstatus_button.Text = "" + gpsmanager.Satellites;
				if(gpsmanager.PDOP>=9)
				{
					gpsstatus_button.BackgroundImage = gpssignal_FAIL;
					gpsstatus_button.BackColor = Color.Red;
				}
				else if(gpsmanager.PDOP>=7)
				{
					gpsstatus_button.BackgroundImage = gpssignal_WAITING;
					gpsstatus_button.BackColor = Color.Yellow;
				}
				else 
				{
					gpsstatus_button.BackgroundImage = gpssignal_OK;
					gpsstatus_button.BackColor = Color.FromArgb(0,255,0);
				}
			}
			else 
			{
				gpsstatus_button.Text="-";
				gpsstatus_button.BackgroundImage = gpssignal_FAIL;
				gpsstatus_button.BackColor = Color.Red;
			}
			gpsstatus_button.Refresh();
		}
		public static void SetSignalStrengthBar(MyProgressBar mpb)
		{
			// The bar runs from 1 to 10 and rises as PDOP falls: PDOP 2.4 gives Math.Round(7.6) =
			// 8, while PDOP 9.6 gives 0, which is raised to the minimum of 1.
			mpb.Maximum=10;
			mpb.Minimum=1;
			mpb.BackColor=Color.White;
			if(gpsmanager.isconnected && gpsmanager.gotfix)
			{
				mpb.Value=(int) Math.Round(10.0-gpsmanager.PDOP);
				if(mpb.Value<mpb.Minimum) mpb.Value=mpb.Minimum;
				if(gpsmanager.PDOP>=9) 
				{
					// Above 10 the bar is filled completely in red, the same look as having no
					// fix.
					if(gpsmanager.PDOP>10) mpb.Value=mpb.Maximum;
					mpb.ForeColor = Color.Red;
				}
				else if(gpsmanager.PDOP>=7) mpb.ForeColor = Color.Yellow;
				else mpb.ForeColor=Color.FromArgb(0,255,0);
			}
			else 
			{
				mpb.Value=mpb.Maximum;
				mpb.ForeColor=Color.Red;
			}
		}
		/// <summary>
		/// Anzeigen des Satellitenzustandsformulares.
		/// </summary>
		public static void GPSStatus_Click(object sender, System.EventArgs e)
		{
			// Without a connection the click does nothing; the modal dialog is disposed once
			// closed.
			if(gpsmanager.isconnected)
			{
				GPSStatusForm gsf=new GPSStatusForm();
				gsf.ShowDialog();
				gsf.Dispose();
			}
		}
		public static void ShowUnregRestrictionMessageBox()
		{
			// The text shown when customversion is empty also says where to get a key.
			if(customversion.Length>0) MessageBox.Show(LanguageManagerClass.GetText("Your are using the unregistered version. Metering will stop after 30 seconds. To activate this version, get please a registration key!"),LanguageManagerClass.GetText("Hint"),MessageBoxButtons.OK,MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button1);	
			else MessageBox.Show(LanguageManagerClass.GetText("Your are using the unregistered version. Metering will stop after 30 seconds. To activate this version, get please a registration key at www.DorsaVia.com!"),LanguageManagerClass.GetText("Hint"),MessageBoxButtons.OK,MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button1);	
		}

		public static bool IsRegistered
		{
			get {
				// A customversion equal to PL_OTA counts as registered without a code; otherwise
				// the flag set by SetRegistrationCode decides.
				if(customversion.CompareTo("PL_OTA")==0) return true;
				else return isregistered;
			}
		}
		public static bool SetRegistrationCode(string code)
		{
			try 
			{
				regcode=code;
				// The expected code depends on ownername, so the owner name must be read before a
				// regcode is checked, and a different owner name makes a stored code fail.
				string orig=RPNCodeEvaluator.CalculateCode(ownername,RPNstring);
				if(regcode==orig) isregistered=true;
				else isregistered=false;
				// Each call rewrites the configuration file with all current settings, whether or
				// not the code matched.
				SaveConfigData();
				return isregistered;
			}
			catch(Exception)
			{
				return false;
			}
		}
		public static void SetLanguage(string lang)
		{
			ConfigManagerClass.lang=lang;
		}
		/// <summary>
		/// Speichern der Konfigurationsdaten.
		/// </summary>
		public static void SaveConfigData()
		{
			XmlTextWriter xw=null;
			try
			{
				
				// The file is overwritten as ASCII under one root element; flags are stored as 1
				// or 0, and the port and baud rate come from gpsmanager.
				xw=new XmlTextWriter(homepath+dbfile,System.Text.Encoding.ASCII );
				xw.WriteStartElement("DORSAVIA_GPSmeterPPC_Config");

				xw.WriteElementString("regcode",regcode);
				xw.WriteElementString("unitsystem",unitsystem);
				xw.WriteElementString("lang",lang);
				xw.WriteElementString("coordformat",coordformat);
				xw.WriteElementString("timestamps","" + timestamps);
				
				if(showsigstrenbar) xw.WriteElementString("showsigstrenbar","1");
				else xw.WriteElementString("showsigstrenbar","0");
				
				if(systemsounds) xw.WriteElementString("systemsounds","1");
				else xw.WriteElementString("systemsounds","0");

				if(showgndroutes) xw.WriteElementString("showgndroutes","1");
				else xw.WriteElementString("showgndroutes","0");

				if(satfixsound) xw.WriteElementString("satfixsound","1");
				else xw.WriteElementString("satfixsound","0");

				xw.WriteElementString("GPS_com",gpsmanager.SerialPort);
				xw.WriteElementString("GPS_baud","" + gpsmanager.BaudRate);
				
				xw.WriteEndElement();
				
				xw.Close();
			
			}
			catch(Exception)
			{
				try { if(xw!=null) xw.Close(); } catch(Exception) {}
			}
		}
		/// <summary>
		/// Laden der Konfigurationsdaten.
		/// </summary>
		public static void LoadConfigData()
		{

			string lastelement;
			XmlTextReader xr=null;

			// Reset first, so any failure in the registry step leaves the name empty rather than
			// stale.
			ownername="";
			try
			{	
				string ownernametemp="";
				byte[] fm;//holding data
				//open the reg subkey
				fm=(byte[]) Registry.CurrentUser.OpenSubKey("ControlPanel\\Owner").GetValue("Owner");
				if(fm!=null)
				{
					bool schongebreak=true;
					bool nulltest=false;
					int ov=0;
					// Reads at most bytes 0 to 72, keeps each non-zero byte as a character, skips
					// single zeros and stops at two zeros in a row, so bytes 0x41 0x00 0x62 0x00
					// 0x00 0x00 give Ab. A shorter array without a double zero throws, and the
					// name stays empty.
					while(schongebreak && ov<=72)
					{
						if(fm[ov]==0 && nulltest!=false) schongebreak=false;
						else if(fm[ov]==0) nulltest=true;
						else
						{
							nulltest=false;
							ownernametemp=ownernametemp + (char) fm[ov];
						}
						ov++;
					}
					ownername=ownernametemp.Trim();
				}
			}
			catch(Exception)
			{
				ownername="";
			}
			
			try 
			{
				
				// A missing or unreadable file is caught below, and the current values stay.
				xr=new XmlTextReader(homepath+dbfile );
				xr.XmlResolver=null;
				lastelement="-";
				while(xr.Read())
				{
					
			
					// Only nodes with a value, such as element text, are applied, matched by the
					// name of the node read just before it; for lang holding EN, the element sets
					// lastelement to lang and its text node assigns EN.
					if(xr.Value.Length>0)
					{
						switch(lastelement) 
						{  
							case "regcode": SetRegistrationCode(xr.Value);break;
							case "unitsystem": unitsystem=xr.Value.Trim();break;
							case "lang": lang=xr.Value.Trim();break;
							case "coordformat": coordformat=xr.Value.Trim();break;
							// A non-numeric value makes int.Parse throw, which ends reading, so
							// settings later in the file keep their current values.
							case "timestamps": timestamps=int.Parse(xr.Value.Trim());break;
							case "showgndroutes": if(xr.Value.Trim().CompareTo("1")==0) showgndroutes=true;else showgndroutes=false; break;
							case "showsigstrenbar":  if(xr.Value.Trim().CompareTo("1")==0) showsigstrenbar=true; else showsigstrenbar=false; break;
							case "systemsounds": if(xr.Value.Trim().CompareTo("1")==0)systemsounds=true; else systemsounds=false; break;
							case "satfixsound":if(xr.Value.Trim().CompareTo("1")==0)satfixsound=true;else satfixsound=false;break;
							// A colon is stripped, so COM1: becomes COM1.
							case "GPS_com":gpsmanager.SerialPort=xr.Value.Trim().Replace(":","");break;
							case "GPS_baud":gpsmanager.BaudRate=int.Parse(xr.Value.Trim());break;
						}						
					}
					lastelement=xr.Name;
				}
				xr.Close();
			}
			catch(Exception)
			{
				if(xr!=null) xr.Close();
			}
		}
	}
}
