/*
 * Reads NMEA text from a serial GPS receiver and keeps the latest fix data in public fields.
 * OpenPort opens the port and starts a background thread running GPSTimer, which polls the port,
 * splits the text into lines at CR LF and hands each line to NMEAInterpreter. The interpreter's
 * events land in the On... handlers, which store values only while gotfix is set. Positions with
 * PDOP under 9 go into a three-slot window that Latitude and Longitude average. Set SerialPort and
 * BaudRate before calling OpenPort; ClosePort makes the loop end, which clears isconnected.
 */
using System;
using System.Windows.Forms;
using OpenNETCF.IO.Serial;
using System.Threading;

namespace GPSmeterPPC
{
	public class GPSDataManager_OpenNETCF
	{

		private Thread mythread;
		private NMEAInterpreter myinterpreter;
		private Port myport;


		/// <summary>
		/// Guards OpenPort against being entered again while an attempt is still running.
		/// </summary>
		private bool isconnecting=false;
		public bool isconnected=false;

		//PROPERTIES
		public string SerialPort = "COM6";
		public int BaudRate = 9600;

		/// <summary>
		/// Holds the last three accepted positions, filled in order; coordnumb counts the used
		/// slots, from 0 to 3.
		/// </summary>
		private double[] latitude_s = new double[3];
		private double[] longitude_s = new double[3];

		public int Satellites =0;
		public double Altitude =0;
		public double Speed =0;
		public double Bearing =0;
		public string DateOfFix;
		public double PDOP = 0;

		int coordnumb =0;

		public bool gotfix=false;

		/// <summary>
		/// Written from the reader thread with the line last passed to the parser, without its CR
		/// LF.
		/// </summary>
		public string CurrentSentence="";

		public GPSDataManager_OpenNETCF()
		{            
			myinterpreter = new NMEAInterpreter();
			myinterpreter.PositionReceived +=new NMEAInterpreter.PositionReceivedEventHandler(OnPositionReceived);
			myinterpreter.PDOPReceived +=new NMEAInterpreter.PDOPReceivedEventHandler(OnPDOPReceived);
			myinterpreter.SpeedReceived +=new NMEAInterpreter.SpeedReceivedEventHandler(OnSpeedReceived);
			myinterpreter.AltitudeReceived+=new NMEAInterpreter.AltitudeReceivedEventHandler(OnAltitudeReceived);
			myinterpreter.BearingReceived +=new NMEAInterpreter.BearingReceivedEventHandler(OnBearingReceived);
			myinterpreter.DateTimeChanged +=new NMEAInterpreter.DateTimeChangedEventHandler(OnDateTimeChanged);
			myinterpreter.SatellitesCountReceived +=new NMEAInterpreter.SatellitesCountReceivedEventHandler(OnSatellitesCountReceived);
			myinterpreter.FixObtained +=new NMEAInterpreter.FixObtainedEventHandler(OnFixObtained);
			myinterpreter.FixLost +=new NMEAInterpreter.FixLostEventHandler(OnFixLost);
		}

		private void OnFixLost()
		{
			if(gotfix) ConfigManagerClass.PlaySound("FixLost.wav");
			gotfix=false;
		}
		/// <summary>
		/// The first fix after none, or after ClosePort, plays FixObtained.wav; later fix events
		/// play the radar sound only when satfixsound is on.
		/// </summary>
		private void OnFixObtained()
		{
			if(!gotfix) ConfigManagerClass.PlaySound("FixObtained.wav");
			else if(ConfigManagerClass.satfixsound) ConfigManagerClass.PlaySound("FixObtainedRadar.wav");

			gotfix=true;
		}

		/// <summary>
		/// Like the other value handlers, this runs on the reader thread and keeps the previous
		/// value while there is no fix.
		/// </summary>
		private void OnSatellitesCountReceived(int value)
		{
			if(gotfix) Satellites = value;
		}

		private void OnPDOPReceived(double value)
		{
			if(gotfix) PDOP=value;
		}

		private void OnSpeedReceived(double value)
		{
			if(gotfix) Speed=value;
		}

		private void OnDateTimeChanged(System.DateTime value)
		{
			if(gotfix) DateOfFix=value.ToString();
		}

		private void OnAltitudeReceived(double value)
		{
			if(gotfix) Altitude=value;
		}

		private void OnBearingReceived(double value)
		{
			if(gotfix) Bearing=value;
		}

		private void OnPositionReceived(double latitude, double longitude)
		{
			// Positions are dropped while PDOP is 9 or more, which DOPtoString rates Fair or Poor.
			if(gotfix)
				if(PDOP<9)
			{
				// Slots fill oldest first. Once all three are filled, the oldest position in slot 0
				// is dropped and the newest goes into slot 2.
				if(coordnumb==latitude_s.Length)
				{
					longitude_s[0] = longitude_s[1];
					longitude_s[1] = longitude_s[2];
					longitude_s[2] = longitude;
					latitude_s[0] = latitude_s[1];
					latitude_s[1] = latitude_s[2];
					latitude_s[2] = latitude;
				}
				else
				{
					longitude_s[coordnumb] = longitude;
					latitude_s[coordnumb] = latitude;
					coordnumb++;
				}
			}
		}

		public void OpenPort()
		{
			if(!isconnecting)
			{
				isconnecting=true;
				Cursor.Current = Cursors.WaitCursor;  
				Cursor.Show(); 

				try
				{
					// create and setup settings classes
					BasicPortSettings settings = new BasicPortSettings();
					// Any rate not listed, such as 300, falls back to 4800 baud.
					switch(this.BaudRate) 
					{
						case 1200:
							settings.BaudRate=BaudRates.CBR_1200;
							break;
						case 2400:
							settings.BaudRate=BaudRates.CBR_2400;
							break;
						case 4800:
							settings.BaudRate=BaudRates.CBR_4800;
							break;
						case 9600:
							settings.BaudRate=BaudRates.CBR_9600;
							break;
						case 14400:
							settings.BaudRate=BaudRates.CBR_14400;
							break;
						case 19200:
							settings.BaudRate=BaudRates.CBR_19200;
							break;
						case 38400:
							settings.BaudRate=BaudRates.CBR_38400;
							break;
						case 57600:
							settings.BaudRate=BaudRates.CBR_57600;
							break;
						case 115200:
							settings.BaudRate=BaudRates.CBR_115200;
							break;
						default:
							settings.BaudRate=BaudRates.CBR_4800;
							break;
					}
					settings.Parity = Parity.none;
					settings.StopBits = StopBits.one;
					settings.ByteSize = 8;
		
					myport = new Port(SerialPort, settings);
					if(myport.Open()) //opening port succeeded
					{
						mythread = new Thread(new ThreadStart(this.GPSTimer));
						isconnected=true;
						mythread.Start();
					}
					else //opening port failed, retry with alternative name format
					{
						// The second try appends a colon, so COM6 becomes COM6:.
						myport = new Port(SerialPort+":", settings);
						if(myport.Open()) //opening port succeeded
						{
							mythread = new Thread(new ThreadStart(this.GPSTimer));
							isconnected=true;
							mythread.Start();
						}
						else //opening port failed again
						{
							Cursor.Current = Cursors.Default;
							Cursor.Hide(); 
							isconnecting=false;
							throw new Exception("Failed to open Port!");
						}
					}
				}
				catch(Exception ex)
				{
					// Every exception from the block above lands here, including the one thrown
					// after both opens fail. It is rethrown with the original text appended, after
					// the cursor and isconnecting are reset.
					myport.Close();
					Cursor.Current = Cursors.Default;
					Cursor.Hide(); 
					isconnecting=false;

					throw new Exception("Failed to open Port!\n"+ex.ToString());

				}
				Cursor.Current = Cursors.Default;
				Cursor.Hide(); 
				isconnecting=false;

			}
		}


		private string ReadSerialPort()
		{
			string buffer = "";

			try
			{
				// Each byte becomes the character with the same code, and any read error yields an
				// empty string so the polling loop keeps running.
				byte[] bytBuffer = myport.Input;

				for(int i=0; i<bytBuffer.Length; i++) buffer = buffer + Convert.ToChar(bytBuffer[i]);

			}
			catch(Exception)
			{
				buffer="";
			}

			return buffer;
		}

		public void ClosePort()
		{
			// Closing makes IsOpen false, which ends the GPSTimer loop; clearing gotfix discards
			// incoming values until the next fix.
			myport.Close();
			myport.Dispose();
			gotfix=false;
		}

		private void GPSTimer()
		{
			string buffer="";

			while(myport.IsOpen)
			{
				buffer = buffer + ReadSerialPort();
				while(buffer.IndexOf("\r\n") >=0)
				{
					// Every complete sentence is parsed in this pass; a partial sentence waits until
					// its line end arrives.
					CurrentSentence = buffer.Substring(0,buffer.IndexOf("\r\n"));
					myinterpreter.Parse(CurrentSentence);
					buffer=buffer.Substring(buffer.IndexOf("\r\n")+2);
				}
				// Polls the port every 100 ms while it is open.
				Thread.Sleep(100);
			}

			isconnected=false;
		}

		#region PROPERTIES
		public double Latitude
		{
			get
			{
				double value = 0;
				// Averages the stored positions, up to three, e.g. 10.0, 10.3 and 10.6 give 10.3;
				// with none stored, the empty slot 0 gives 0.
				int count = Math.Max(coordnumb,1);
				for(int i=0; i<count; i++) value = value + latitude_s[i];
				return value/count;
			}
		}
		public double Longitude
		{
			get
			{
				double value = 0;
				int count = Math.Max(coordnumb,1);
				for(int i=0; i<count; i++) value = value + longitude_s[i];
				return value/count;
			}
		}
		/// <summary>
		/// Maps a DOP value to a rating using half-open ranges, e.g. 8.5 gives Moderate and 21
		/// gives Poor; negative values also give Poor.
		/// </summary>
		public string DOPtoString(double val)
		{
			if(val>=0 && val<2) return LanguageManagerClass.GetText("Ideal");
			else
				if(val>=2 && val<4) return LanguageManagerClass.GetText("Excellent");
			else
				if(val>=4 && val<7) return LanguageManagerClass.GetText("Good");
			else
				if(val>=7 && val<9) return LanguageManagerClass.GetText("Moderate");
			else
				if(val>=9 && val<21) return LanguageManagerClass.GetText("Fair");
			else return LanguageManagerClass.GetText("Poor");
		}
		/// <summary>
		/// Scales the DOP by the configured device accuracy, e.g. a DOP of 2.5 with an accuracy of
		/// 4 gives 10.
		/// </summary>
		public double MaximumAllowableError(double dop)
		{
			return dop*ConfigManagerClass.device_accuracy;
		}
		#endregion
	}
}
