/*
 * Tests for route measuring, coordinate and unit formatting, the waypoint dialog, the measuring
 * screens and KML export. The screen tests show real forms whose background pollers update the
 * controls. WaitFor pumps the message loop while it waits, so the poller's updates can run.
 * StopPoller ends a poller before its form closes. The data comes from the DataManagerClass that
 * ProgramState creates at 13.4, 52.5 with altitude 100.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace GPSmeterPPC.Tests
{
	public class MeasureTests : ProgramState
	{
		[Fact]
		public void WaypointStartsANewLegWhileOverallTotalsGrowAndStandstillAddsNoPoint()
		{
			DataManagerClass data = GPSmeterPPC.datamanager;
			// The start point is 13.4, 52.5 at 100 m. Moving 0.001° of latitude is about 111.3 m
			// on the ground, and the 30 m climb makes the 3D length longer: about 115.3 m.
			data.AddRoutepoint(new Position(13.4, 52.501, 130));
			Assert.Equal(111.3, data.routelength_gnd, 1);
			Assert.True(data.routelength > data.routelength_gnd + 3);

			// Repeating the same position adds no point, so route still holds one.
			data.AddRoutepoint(new Position(13.4, 52.501, 130));
			Assert.Single(data.route);
			double routelength = data.routelength;
			// Only the altitude changes: the first call adds 5 m to the 3D length and the repeat
			// adds nothing.
			data.AddRoutepoint(new Position(13.4, 52.501, 135));
			data.AddRoutepoint(new Position(13.4, 52.501, 135));
			Assert.Equal(routelength + 5, data.routelength, 6);

			// A waypoint resets both leg lengths to zero.
			data.AddWaypoint(new Waypoint(13.4, 52.501, 130, "Waypoint 1", ""));
			Assert.Equal(0, data.routelength);
			Assert.Equal(0, data.routelength_gnd);

			// The new leg is 111.3 m, while the overall ground total now holds both legs, 222.6 m.
			data.AddRoutepoint(new Position(13.4, 52.502, 130));
			Assert.Equal(111.3, data.routelength_gnd, 1);
			Assert.Equal(222.6, data.overallroutelength_gnd, 1);
			Assert.True(data.overallroutelength > data.overallroutelength_gnd);
		}

		[Fact]
		public void PositionsFormatInEveryCoordinateSystem()
		{
			ConfigManagerClass.coordformat = "";
			// With no format set, positions are shown in degrees, minutes and seconds, longitude
			// first, with W and S for negative values.
			Assert.Equal("13°15'00.00''W 33°51'00.00''S", DataManagerClass.GetFormattedPosition(-13.25, -33.85));
			ConfigManagerClass.coordformat = "DM";
			Assert.Equal("13°24.000000'E 52°31.200000'N", DataManagerClass.GetFormattedPosition(13.4, 52.52));
			ConfigManagerClass.coordformat = "D";
			Assert.Equal("13.400000° 52.520000°", DataManagerClass.GetFormattedPosition(13.4, 52.52));
			Assert.Equal("151.200000° -33.850000°", DataManagerClass.GetFormattedPosition(151.2, -33.85));
			ConfigManagerClass.coordformat = "MH";
			// Gives a six-character grid locator.
			Assert.Equal("JO62QM", DataManagerClass.GetFormattedPosition(13.4, 52.5));

			ConfigManagerClass.coordformat = "UTM";
			// The UTM text splits into northing, easting and the bracketed zone; the numbers are
			// compared to the nearest metre.
			string[] utm = DataManagerClass.GetFormattedPosition(13.4, 52.52).Split(' ');
			Assert.Equal(5820079.7, double.Parse(utm[0], CultureInfo.InvariantCulture), 0);
			Assert.Equal(391440.0, double.Parse(utm[1], CultureInfo.InvariantCulture), 0);
			Assert.Equal("[33U]", utm[2]);
		}

		[Fact]
		public void LengthsAndSpeedsFollowTheUnitSystem()
		{
			ConfigManagerClass.unitsystem = "metric";
			// Lengths above 9999 m switch to kilometres with one decimal. Speeds are given in
			// knots: 10 knots is 18.52 km/h, shown as 19, and about 11.5 mph, shown as 12.
			Assert.Equal("9999m", DataManagerClass.FormatLengthView(9999, false, false));
			Assert.Equal("12.3km", DataManagerClass.FormatLengthView(12345, false, false));
			Assert.Equal("19 km/h", DataManagerClass.FormatSpeedView(10));
			ConfigManagerClass.unitsystem = "usuk";
			Assert.Equal("109yd", DataManagerClass.FormatLengthView(100, false, false));
			// The two true flags give the long unit name on a second line.
			Assert.Equal("12.4\nMiles", DataManagerClass.FormatLengthView(20000, true, true));
			Assert.Equal("12 mph", DataManagerClass.FormatSpeedView(10));
			ConfigManagerClass.unitsystem = "nautic";
			Assert.Equal("10nm", DataManagerClass.FormatLengthView(18520, false, false));
			Assert.Equal("10 knots", DataManagerClass.FormatSpeedView(10));
		}

		private static void ShowWaypointDialog(int menuitem, string name)
		{
			// The Shown handler types the name into the single-line text box and clicks the given
			// menu item, which must close the dialog for ShowDialog to return.
			AddWaypointForm form = new AddWaypointForm(new Position(13.41, 52.51, 120));
			form.Shown += (s, e) =>
			{
				if (name != null) form.Controls.OfType<TextBox>().First(t => !t.Multiline).Text = name;
				form.Menu.MenuItems[menuitem].PerformClick();
			};
			form.ShowDialog();
			form.Dispose();
		}

		[Fact]
		public void WaypointDialogSavesOnSaveOnlyWithAName()
		{
			// Menu item 1 leaves without saving; item 0 with a blank name saves nothing either.
			ShowWaypointDialog(1, null);
			ShowWaypointDialog(0, "  ");
			Assert.Empty(GPSmeterPPC.datamanager.waypoints);

			// Without typing, the name box keeps its suggested "Waypoint 1".
			ShowWaypointDialog(0, null);
			Waypoint saved = (Waypoint)Assert.Single(GPSmeterPPC.datamanager.waypoints);
			Assert.Equal("Waypoint 1", saved.name);
			Assert.Equal(52.51, saved.latitude);
			Assert.Contains("Relation to Startposition", saved.description);
		}

		[Fact]
		public void AutoTimestampIsAddedAfterItsIntervalAndStatusButtonFollowsTheConnection()
		{
			GPSDataManager_OpenNETCF gps = GPSmeterPPC.gpsmanager;
			gps.isconnected = true;
			gps.gotfix = true;
			// With a 10-second interval, WaitFor allows 15 s for the first timestamp to appear.
			ConfigManagerClass.timestamps = 10;
			MeteringForm form = new MeteringForm();
			form.Show();
			try
			{
				WaitFor(() => GPSmeterPPC.datamanager.timestamps.Count == 1, 15);
				// Losing the connection must disable the status button on the next poll.
				gps.isconnected = false;
				WaitFor(() => !form.gpsstatus_button.Enabled, 5);
			}
			finally
			{
				StopPoller(form);
				gps.isconnected = false;
			}
		}

		/// <summary>
		/// Ends a screen as Stop measure or Back does, without the question: its poller's pending
		/// Invoke is handled and the poller has ended before the window goes.
		/// </summary>
		private static void StopPoller(Form form)
		{
			BindingFlags own = BindingFlags.NonPublic | BindingFlags.Instance;
			Thread poller = (Thread)form.GetType().GetField("mythread", own).GetValue(form);
			// The fields are private, so they are reached by reflection: mythread is the poller,
			// and clearing updateme is what lets its loop end.
			form.GetType().GetField("updateme", own).SetValue(form, false);
			WaitFor(() => !poller.IsAlive, 5);
			form.Close();
			// The measuring screen's Timeview sees its cleared flag after its one-second sleep.
			Thread.Sleep(1500);
		}

		[Fact]
		public void AccuracyBarFollowsPdopAndRedrawsWhenItsValueChanges()
		{
			GPSDataManager_OpenNETCF gps = GPSmeterPPC.gpsmanager;
			gps.isconnected = true;
			gps.gotfix = true;
			// PDOP 2.4 gives bar value 8 in green; 4.4 later gives 6.
			gps.PDOP = 2.4;
			MyProgressBar bar = new MyProgressBar();
			// CreateControl gives the bar a handle; without one, invalidation raises no
			// Invalidated event.
			bar.CreateControl();
			ConfigManagerClass.SetSignalStrengthBar(bar);
			Assert.Equal(8, bar.Value);
			Assert.Equal(Color.FromArgb(0, 255, 0), bar.ForeColor);

			bool redrawn = false;
			bar.Invalidated += (s, e) => redrawn = true;
			gps.PDOP = 4.4;
			ConfigManagerClass.SetSignalStrengthBar(bar);
			Assert.Equal(6, bar.Value);
			Assert.True(redrawn);
			bar.Dispose();
		}

		[Fact]
		public void TimeviewShowsTheAverageSpeedOfStageAndTrip()
		{
			GPSDataManager_OpenNETCF gps = GPSmeterPPC.gpsmanager;
			gps.isconnected = true;
			gps.gotfix = true;
			DataManagerClass data = GPSmeterPPC.datamanager;
			// The start was 1000 s ago, so 10 km in 1000 s is 10 m/s, shown as 36 km/h for the
			// stage, and 20 km gives 72 km/h for the trip.
			data.startdatetime = DateTime.Now.AddSeconds(-1000);
			data.routelength_gnd = 10000;
			data.overallroutelength_gnd = 20000;
			Metering2Form form = new Metering2Form();
			form.Show();
			try
			{
				WaitFor(() => form.Controls.OfType<Label>().Any(l => l.Text == "36 km/h"), 5);
				Assert.Contains(form.Controls.OfType<Label>(), l => l.Text == "72 km/h");
				gps.isconnected = false;
				WaitFor(() => !form.gpsstatus_button.Enabled, 5);
			}
			finally
			{
				StopPoller(form);
				gps.isconnected = false;
			}
		}

		[Fact]
		public void RouteExportsAsKmlWithPointDecimalsInAnyCulture()
		{
			DataManagerClass data = GPSmeterPPC.datamanager;
			data.AddRoutepoint(new Position(13.41, 52.51, 110.5));
			data.AddWaypoint(new Waypoint(13.41, 52.51, 110.5, "Bridge", "first\r\nstop"));
			data.AddRoutepoint(new Position(13.42, 52.52, 120));
			data.AddWaypoint(new Waypoint(13.42, 52.52, 120, "Tower", ""));
			data.AddTimestamp(new Timestamp(13.41, 52.51, 110.5));
			data.AddTimestamp(new Timestamp(13.42, 52.52, 120));
			string file = Path.Combine(NewFolder(), "trip.kml");
			// A German culture uses commas as decimal separators, but the KML coordinates must
			// still use points.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");

			Assert.True(data.ExportToKML(file, "Trip", "A <b>walk</b>"));

			XmlDocument kml = new XmlDocument();
			kml.Load(file);
			XmlNamespaceManager ns = new XmlNamespaceManager(kml.NameTable);
			ns.AddNamespace("k", "http://earth.google.com/kml/2.0");
			// InnerText returns the tags as text, so the HTML was not written as child elements.
			Assert.Equal("A <b>walk</b>", kml.SelectSingleNode("/k:kml/k:Folder/k:description", ns).InnerText);
			XmlNodeList waypoints = kml.SelectNodes("//k:Folder[k:name='Waypoints']/k:Placemark", ns);
			Assert.Equal(2, waypoints.Count);
			Assert.Equal("Bridge", waypoints[0].SelectSingleNode("k:name", ns).InnerText);
			// Line breaks in a description become <br>.
			Assert.Equal("first<br>stop", waypoints[0].SelectSingleNode("k:description", ns).InnerText);
			Assert.Equal("13.41,52.51,110.5", waypoints[0].SelectSingleNode("k:Point/k:coordinates", ns).InnerText);
			Assert.Equal(2, kml.SelectNodes("//k:Folder[k:name='Timestamps']/k:Placemark", ns).Count);
			// The route line holds both route points in order, each as
			// longitude,latitude,altitude.
			Assert.Equal("13.41,52.51,110.5 13.42,52.52,120", kml.SelectSingleNode("//k:LineString/k:coordinates", ns).InnerText);

			// A path that goes through a file cannot be created, so the export returns false and
			// must leave no progress window open.
			Assert.False(data.ExportToKML(Path.Combine(file, "missing", "x.kml"), "Trip", ""));
			Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is ExportProcessForm);
		}
	}
}
