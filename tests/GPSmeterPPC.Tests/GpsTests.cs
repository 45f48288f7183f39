/*
 * Tests for reading the receiver through the serial port, NMEA interpretation and the GPS status
 * button. Nmea builds checksummed sentences. The port tests write those sentences to a file named
 * after the port, in a fresh folder given by GPSMETER_PORT_DIR, and the manager reads that file as
 * its COM device.
 */
using System;
using System.Drawing;
using System.IO;
using Xunit;

namespace GPSmeterPPC.Tests
{
	public class GpsTests : ProgramState
	{
		private static string Nmea(string body)
		{
			int checksum = 0;
			// Uses the same XOR over the body as the interpreter, which excludes "$" and "*",
			// written as two upper-case hex digits.
			foreach (char c in body) checksum ^= c;
			return "$" + body + "*" + checksum.ToString("X2") + "\r\n";
		}

		[Fact]
		public void OpenPortReadsTheReceiversSentencesIntoTheReadings()
		{
			string folder = NewFolder();
			Environment.SetEnvironmentVariable("GPSMETER_PORT_DIR", folder);
			// Expected readings: 5231.2000 N gives 52.52 and 01324.3000 E gives 13.405; GGA
			// carries 8 satellites and altitude 34.5, and GSA carries PDOP 2.4.
			string rmc = Nmea("GPRMC,120000.00,A,5231.2000,N,01324.3000,E,4.5,90.0,131226,,");
			File.WriteAllText(Path.Combine(folder, "COM7"), rmc
				+ Nmea("GPGGA,120000.00,5231.2000,N,01324.3000,E,1,08,1.0,34.5,M,,M,,")
				+ Nmea("GPGSA,A,3,,,,,,,,,,,,,2.4,1.0,1.0"));
			GPSDataManager_OpenNETCF gps = GPSmeterPPC.gpsmanager;
			gps.SerialPort = "COM7";

			gps.OpenPort();
			// GSA is written last, so the test waits until PDOP is positive before checking the
			// readings.
			WaitFor(() => gps.PDOP > 0, 10);

			Assert.True(gps.isconnected);
			Assert.True(gps.gotfix);
			Assert.Equal(52.52, gps.Latitude, 6);
			Assert.Equal(13.405, gps.Longitude, 6);
			Assert.Equal(34.5, gps.Altitude);
			Assert.Equal(8, gps.Satellites);
			Assert.Equal(2.4, gps.PDOP);
			Assert.Equal(4.5, gps.Speed);
			Assert.Equal(90.0, gps.Bearing);
			gps.ClosePort();
			// isconnected is expected to drop after ClosePort, though not necessarily at once,
			// hence the wait.
			WaitFor(() => !gps.isconnected, 5);
		}

		[Fact]
		public void OpenPortOnAMissingPortThrows()
		{
			Environment.SetEnvironmentVariable("GPSMETER_PORT_DIR", NewFolder());
			GPSmeterPPC.gpsmanager.SerialPort = "COM9";

			// The new folder has no COM9 file, so opening must fail.
			Assert.ThrowsAny<Exception>(() => GPSmeterPPC.gpsmanager.OpenPort());
			Assert.False(GPSmeterPPC.gpsmanager.isconnected);
		}

		[Fact]
		public void InterpreterRejectsBadChecksumsAndReportsLostFixAndHemispheres()
		{
			NMEAInterpreter nmea = new NMEAInterpreter();
			int fixes = 0, lost = 0;
			double latitude = 0, longitude = 0;
			nmea.FixObtained += () => fixes++;
			nmea.FixLost += () => lost++;
			nmea.PositionReceived += (la, lo) => { latitude = la; longitude = lo; };

			string good = Nmea("GPRMC,120000.00,A,3351.0000,S,15112.0000,W,0.0,0.0,131226,,").TrimEnd();
			// Replacing the two checksum digits with "00" must make Parse refuse the sentence and
			// raise no event.
			Assert.False(nmea.Parse(good.Substring(0, good.Length - 2) + "00"));
			Assert.Equal(0, fixes);

			// A status of V raises FixLost, yet Parse still returns true.
			Assert.True(nmea.Parse(Nmea("GPRMC,120001.00,V,,,,,,,131226,,").TrimEnd()));
			Assert.Equal(1, lost);
			Assert.Equal(0, fixes);

			Assert.True(nmea.Parse(good));
			Assert.Equal(1, fixes);
			// 3351.0000 S is -(33 + 51/60) = -33.85, and 15112.0000 W is -(151 + 12/60) = -151.2.
			Assert.Equal(-33.85, latitude, 6);
			Assert.Equal(-151.2, longitude, 6);
		}

		[Fact]
		public void StatusButtonShowsSatellitesInPdopColourBands()
		{
			GPSDataManager_OpenNETCF gps = GPSmeterPPC.gpsmanager;
			OpenNETCF.Windows.Forms.ButtonEx button = new OpenNETCF.Windows.Forms.ButtonEx();
			gps.isconnected = true;
			gps.gotfix = true;
			gps.Satellites = 6;

			// The bands checked are: 6.9 is green, 7 is yellow and 9 is red.
			gps.PDOP = 6.9;
			ConfigManagerClass.SetGPSStatusButton(button);
			Assert.Equal("6", button.Text);
			Assert.Equal(Color.FromArgb(0, 255, 0), button.BackColor);

			gps.PDOP = 7;
			ConfigManagerClass.SetGPSStatusButton(button);
			Assert.Equal(Color.Yellow, button.BackColor);

			gps.PDOP = 9;
			ConfigManagerClass.SetGPSStatusButton(button);
			Assert.Equal(Color.Red, button.BackColor);

			// Without a fix the button shows "-" in red, whatever the PDOP.
			gps.gotfix = false;
			ConfigManagerClass.SetGPSStatusButton(button);
			Assert.Equal("-", button.Text);
			Assert.Equal(Color.Red, button.BackColor);
		}
	}
}
