/*
 * Keeps the track of one GPS session and turns coordinates into display text and a KML file.
 * ResetRoute, also run by the constructor, sets the start position and empties the route, waypoint
 * and timestamp lists. AddRoutepoint adds each fix's 3D and ground distance from the previous
 * stored point to a leg total and an overall total. AddWaypoint starts a new leg by zeroing only
 * the leg totals. The static formatters read ConfigManagerClass.coordformat and unitsystem on
 * every call, and ExportToKML writes waypoints, timestamps and then the route.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;

namespace GPSmeterPPC
{
	/// <summary>
	/// The lists and totals are public fields read directly by other code; ResetRoute is the only
	/// method here that zeroes the overall totals.
	/// </summary>
	public class DataManagerClass
	{
		public DateTime startdatetime;	
		/// <summary>
		/// Origin for the first route point's distance, and the start label until a waypoint
		/// exists.
		/// </summary>
		public Position startposition = null;
		/// <summary>
		/// The three lists hold Waypoint, Timestamp and Position objects respectively and are cast
		/// back when read.
		/// </summary>
		public ArrayList waypoints = null;
		public ArrayList timestamps = null;
		public ArrayList route = null;
		/// <summary>
		/// Leg totals in metres: routelength includes height change, routelength_gnd is surface
		/// distance only; both restart at each waypoint, while the overall pair runs for the whole
		/// session.
		/// </summary>
		public double routelength = 0;
		public double overallroutelength = 0;
		public double routelength_gnd = 0;
		public double overallroutelength_gnd = 0;
		
		/// <summary>
		/// Going through ResetRoute means the lists are never null once constructed.
		/// </summary>
		public DataManagerClass(double longi, double lat, double alt)
		{
			ResetRoute(longi, lat, alt);
		}
		
		// Convert LatLon to UTM
		public static string LL2UTM(double Long, double Lat)
		{
			// Returns "northing easting [zone+band]" in metres rounded to three decimals, northing
			// first; e.g. longitude 10, latitude 50 gives zone 32, band U.
			string UTMCoord = "";
			double UTMEasting = 0;
			double UTMNorthing = 0;
			double Degrees2Rad = (Math.PI / 180);
			double a = 6378137;
			double eccSquared = 0.00669438;
			double k0 = 0.9996;
			double eccSquared2, N1, T1, C1, R1, D, M;
			// Wraps longitudes at or above 180 back into range: 190 gives 370 - 360 - 180 = -170.
			double LongTemp = ((Long + 180) - (int)((Long + 180) / 360) * 360 - 180);
			double LatRad = Lat * Degrees2Rad;
			double LongRad = LongTemp * Degrees2Rad;
			double LongOriginRad;
			// Six-degree zones counted from -180: longitude 10 gives (int)(190 / 6) = 31, plus
			// one, zone 32.
			int ZoneNumber = (int)((LongTemp + 180) / 6) + 1;

			// UTM grid exception: zone 32 is widened over 3 to 12 degrees east between latitudes
			// 56 and 64.
			if (Lat >= 56.0 && Lat < 64.0 && LongTemp >= 3.0 && LongTemp < 12.0)
				ZoneNumber = 32;

			// Special zones for Svalbard
			if (Lat >= 72.0 && Lat < 84.0) 
			{
				if (LongTemp >= 0.0 && LongTemp < 9.0)
					ZoneNumber = 31;
				else if (LongTemp >= 9.0 && LongTemp < 21.0)
					ZoneNumber = 33;
				else if (LongTemp >= 21.0 && LongTemp < 33.0)
					ZoneNumber = 35;
				else if (LongTemp >= 33.0 && LongTemp < 42.0)
					ZoneNumber = 37;
			}

			// Zone 32 gives 31 * 6 - 180 + 3 = 9 degrees east as its central meridian.
			double LongOrigin = (ZoneNumber - 1)*6 - 180 + 3; //+3 put origin in middle of zone
			LongOriginRad = LongOrigin * Degrees2Rad;

			
			UTMCoord += ZoneNumber.ToString() + UTMLetterDesignator(Lat);
			
			// The terms below are the usual transverse Mercator series; M is the meridian arc
			// length from the equator to the latitude.
			eccSquared2 = (eccSquared / (1 - eccSquared));

			N1 = a / Math.Sqrt(1-eccSquared * Math.Sin(LatRad) * Math.Sin(LatRad));
			T1 = Math.Tan(LatRad) * Math.Tan(LatRad);
			C1 = eccSquared2 * Math.Cos(LatRad) * Math.Cos(LatRad);
			double A = Math.Cos(LatRad) * (LongRad - LongOriginRad);

			M = a * ((1-eccSquared/4-3*eccSquared*eccSquared/64-5*eccSquared*eccSquared*eccSquared/256)*LatRad - (3*eccSquared/8+3*eccSquared*eccSquared/32+45*eccSquared*eccSquared*eccSquared/1024)*Math.Sin(2*LatRad) + 
				(15*eccSquared*eccSquared/256 + 45*eccSquared*eccSquared*eccSquared/1024)*Math.Sin(4*LatRad) - (35*eccSquared*eccSquared*eccSquared/3072)*Math.Sin(6*LatRad));


			UTMEasting = k0 * N1 * (A+(1-T1+C1)*A*A*A/6 + (5-18*T1+T1*T1+72*C1-58*eccSquared2)*A*A*A*A*A/120) + 500000.0;

			UTMNorthing = k0 * (M+N1*Math.Tan(LatRad)*(A*A/2+(5-T1+9*C1+4*C1*C1)*A*A*A*A/24 + (61-58*T1+T1*T1+600*C1-330*eccSquared2)*A*A*A*A*A*A/720));
			if (Lat < 0)
				UTMNorthing += 10000000; //10000000 meter offset for southern hemisphere

			return Math.Round(UTMNorthing, 3) + " " + Math.Round(UTMEasting, 3) + " [" + UTMCoord + "]";
		}

		// UTM Letter Designator
		// source: http://umi.cr.usgs.gov/webgis1-4/jsp/help/latlong_to_utm.htm
		public static char UTMLetterDesignator(double Lat)
		{
			char LetterDesignator;

			// Bands are eight degrees tall from -80 upward, with X stretched to include 84;
			// anything outside -80 to 84 gets 'Z'.
			if		((84 >= Lat) && (Lat >= 72)) LetterDesignator = 'X';
			else if ((72  > Lat) && (Lat >=  64)) LetterDesignator = 'W';
			else if ((64  > Lat) && (Lat >=  56)) LetterDesignator = 'V';
			else if ((56  > Lat) && (Lat >=  48)) LetterDesignator = 'U';
			else if ((48  > Lat) && (Lat >=  40)) LetterDesignator = 'T';
			else if ((40  > Lat) && (Lat >=  32)) LetterDesignator = 'S';
			else if ((32  > Lat) && (Lat >=  24)) LetterDesignator = 'R';
			else if ((24  > Lat) && (Lat >=  16)) LetterDesignator = 'Q';
			else if ((16  > Lat) && (Lat >=   8)) LetterDesignator = 'P';
			else if (( 8  > Lat) && (Lat >=   0)) LetterDesignator = 'N';
			else if (( 0  > Lat) && (Lat >=  -8)) LetterDesignator = 'M';
			else if ((-8  > Lat) && (Lat >= -16)) LetterDesignator = 'L';
			else if ((-16 > Lat) && (Lat >= -24)) LetterDesignator = 'K';
			else if ((-24 > Lat) && (Lat >= -32)) LetterDesignator = 'J';
			else if ((-32 > Lat) && (Lat >= -40)) LetterDesignator = 'H';
			else if ((-40 > Lat) && (Lat >= -48)) LetterDesignator = 'G';
			else if ((-48 > Lat) && (Lat >= -56)) LetterDesignator = 'F';
			else if ((-56 > Lat) && (Lat >= -64)) LetterDesignator = 'E';
			else if ((-64 > Lat) && (Lat >= -72)) LetterDesignator = 'D';
			else if ((-72 > Lat) && (Lat >= -80)) LetterDesignator = 'C';
			else LetterDesignator = 'Z';

			return LetterDesignator;
		}

		// Maidenhead locator
		public static string LL2MH(double lo, double la)
		{
			// split longitude
			lo = (lo + 180) / 20;
			// Fields span 20 by 10 degrees, squares 2 by 1, subsquares a twenty-fourth of a
			// square. E.g. 13.4, 52.5: 193.4 / 20 = 9.67 gives 'J', 142.5 / 10 = 14.25 gives 'O',
			// remainders times ten give 6 and 2, and 0.7 * 24 and 0.5 * 24 give 'Q' and 'M':
			// "JO62QM".
			la = (la + 90) / 10;
			int lo1 = (int)lo;
			int la1 = (int)la;
			lo = (lo - lo1) * 10;
			la = (la - la1) * 10;
			int lo2 = (int)lo;
			int la2 = (int)la;
			string s = "" + (char)(lo1 + 65) + (char)(la1 + 65) + (char)(lo2 + 48) + (char)(la2 + 48);
			return s + (char) (((int)((lo - lo2) * 24)) + 65) + (char) (((int)((la - la2) * 24)) + 65);
		}
		
		/// <summary>
		/// Degrees, whole minutes and seconds to two decimals with a hemisphere letter: -8.5125
		/// gives 8, 0.5125 * 60 = 30.75 gives 30 minutes and 0.75 * 60 = 45 seconds,
		/// "08°30'45.00''W".
		/// </summary>
		public static string Longitude2DMS(double val)
		{
			string ret="";
			string o;
			if (val < 0)
				o = "W";
			else
				o = "E";
			val = Math.Abs(val);
			double grad = Math.Floor(val);
			val = (val-grad) * 60;
			double Minute = Math.Floor(val);
			double Sekunden = (val-Minute) * 60;
			ret = ConvertToTwoLength(grad) + "°" + ConvertToTwoLength(Minute) + "'" + ConvertToFourLength(Sekunden) + "''" + o;
			// The padding helpers print numbers in the current culture, so a comma separator is
			// turned into a point.
			return ret.Replace(",",".");
		}
		
		/// <summary>
		/// Same split but keeps fractional minutes with six decimals: 8.5 gives "08°30.000000'E".
		/// </summary>
		public static string Longitude2DM(double val)
		{
			string ret="";
			string o;
			if (val < 0)
				o = "W";
			else
				o = "E";
			val = Math.Abs(val);
			double grad = Math.Floor(val);
			val = (val-grad) * 60;
			double Minute = val;
			ret = ConvertToTwoLength(grad) + "°" + ConvertToEightLength(Minute) + "'" + o;
			return ret.Replace(",",".");
		}
		
		public static string Latitude2DMS(double val)
		{
			string ret="";
			string o;
			if (val < 0)
				o = "S";
			else
				o = "N";
			val = Math.Abs(val);
			double grad = Math.Floor(val);
			val = (val-grad) * 60;
			double Minute = Math.Floor(val);
			double Sekunden = (val-Minute) * 60;
			ret = ConvertToTwoLength(grad) + "°" + ConvertToTwoLength(Minute)+ "'" + ConvertToFourLength(Sekunden) + "''" + o;
			return ret.Replace(",",".");
		}
		
		public static string Latitude2DM(double val)
		{
			string ret="";
			string o;
			if (val < 0)
				o = "S";
			else
				o = "N";
			val = Math.Abs(val);
			double grad = Math.Floor(val);
			val = (val-grad) * 60;
			double Minute = val;
			ret = ConvertToTwoLength(grad) + "°" + ConvertToEightLength(Minute) + "'" + o;
			return ret.Replace(",",".");
		}
		
		/// <summary>
		/// Pads values below ten with one zero, e.g. 5 gives "05"; callers pass floored,
		/// non-negative values.
		/// </summary>
		private static string ConvertToTwoLength(double val)
		{
			if (val<10)
				return "0" + val;
			else
				return "" + val;
		}
		
		/// <summary>
		/// Two integer digits and two decimals: 7.5 becomes "007.500", and the five characters
		/// starting two before the point give "07.50".
		/// </summary>
		private static string ConvertToFourLength(double val)
		{
			val = Math.Round(val,2);
			string ex = "00" + val + "00";
			ex=ex.Replace(",",".");
			if (ex.IndexOf(".")==-1)
				ex = "00" + val + ".00";
			ex = ex.Substring((ex.IndexOf(".")-2),5);
			return ex;
		}
		
		private static string ConvertToEightLength(double val)
		{
			val = Math.Round(val,6);
			// Same idea with six decimals; the cut keeps at least two integer digits, or all of
			// them with a minus sign, e.g. "05.300000", "-12.500000" or "151.200000".
			string ex = "00" + val + "000000";
			ex = ex.Replace(",",".");
			// Whole numbers get a point the same way: 30 becomes "0030.000000", cut to
			// "30.000000".
			if (ex.IndexOf(".")==-1)
				ex = "00" + val + ".000000";
			// Start 2 drops just the padding once the integer part has two or more characters; the
			// length then covers the point and six decimals.
			int start = Math.Min(ex.IndexOf(".")-2, 2);
			ex = ex.Substring(start,ex.IndexOf(".")-start+7);
			return ex;
		}
		
		/// <summary>
		/// "D" gives signed decimal degrees, "DM" degrees and decimal minutes, and any other value
		/// degrees, minutes and seconds.
		/// </summary>
		public static string FormatLatitudeView(double coord)
		{
			string strresult="";
			switch(ConfigManagerClass.coordformat)
			{
				case "D":
					// Decimal degrees keep the minus sign instead of a hemisphere letter, e.g.
					// -33.9 gives "-33.900000°".
					strresult=ConvertToEightLength(coord) + "°";
					break;
				case "DM":
					strresult=Latitude2DM(coord);
					break;
				default:
					strresult=Latitude2DMS(coord);
					break;
			}
			return strresult;
		}
		
		public static string FormatLongitudeView(double coord)
		{
			string strresult="";
			switch(ConfigManagerClass.coordformat)
			{
				case "D":
					strresult=ConvertToEightLength(coord) + "°";
					break;
				case "DM":
					strresult=Longitude2DM(coord);
					break;
				default:
					strresult=Longitude2DMS(coord);
					break;
			}
			return strresult;
		}
		
		/// <summary>
		/// Reads the shared datamanager instance. Once any waypoint exists, the label is the newest
		/// waypoint's name, where AddWaypoint restarted the leg totals; otherwise the start
		/// position is formatted as GetFormattedPosition would.
		/// </summary>
		public static string GetFormattedStartposition()
		{
			string strresult="";			
			if (GPSmeterPPC.datamanager.waypoints.Count>0) {
				strresult=((Waypoint)GPSmeterPPC.datamanager.waypoints[GPSmeterPPC.datamanager.waypoints.Count-1]).name;
			}
			else {
				switch (ConfigManagerClass.coordformat)
				{
					case "UTM":
						strresult=LL2UTM(GPSmeterPPC.datamanager.startposition.longitude,GPSmeterPPC.datamanager.startposition.latitude);
						break;
					case "MH":
						strresult=LL2MH(GPSmeterPPC.datamanager.startposition.longitude,GPSmeterPPC.datamanager.startposition.latitude);
						break;
					default:
						strresult=FormatLongitudeView(GPSmeterPPC.datamanager.startposition.longitude) + " " + FormatLatitudeView(GPSmeterPPC.datamanager.startposition.latitude);
						break;
				}
			}
			return strresult;
		}
		
		public static string GetFormattedPosition(double lo,double la)
		{
			string strresult="";
			switch (ConfigManagerClass.coordformat)
			{
				case "UTM":
					strresult=LL2UTM(lo,la);
					break;
				case "MH":
					strresult=LL2MH(lo,la);
					break;
				default:
					strresult = FormatLongitudeView(lo) + " " + FormatLatitudeView(la);
					break;
			}
			return strresult;
		}
		
		/// <summary>
		/// Treats gs as knots: 10 gives Round(18.52) = 19 km/h, 10 knots, or Round(18.52 * 0.621 =
		/// 11.5) = 12 mph; any unit system other than metric or nautic gets mph.
		/// </summary>
		public static string FormatSpeedView(double gs)
		{
			if (ConfigManagerClass.unitsystem.CompareTo("metric")==0) {
				return System.Math.Round(gs * 1.852) + " km/h";
			}
			else if (ConfigManagerClass.unitsystem.CompareTo("nautic")==0) {
				return System.Math.Round(gs) + " knots";
			}
			else {
				return System.Math.Round(gs * 1.852 * 0.621)  + " mph";
			}
		}
		
		/// <summary>
		/// Takes metres; above 10000 it shows km, nm or mi with one decimal, otherwise whole metres
		/// or yards. E.g. 12345 gives 12.3 km, 6.7 nm or 7.7 mi; 500 gives 547 yd; exactly 10000
		/// stays in the small unit.
		/// </summary>
		public static string FormatLengthView(double val, bool linebreak, bool longunits)
		{
			string lnbr = "";
			if (linebreak==true)
				lnbr="\n";
			string strkm = "km";
			if (longunits)
				strkm=LanguageManagerClass.GetText("Kilometers");
			string strmi = "mi";
			if (longunits)
				strmi=LanguageManagerClass.GetText("Miles");
			string strm = "m";
			if (longunits)
				strm=LanguageManagerClass.GetText("Meters");
			string stryd = "yd";
			if (longunits)
				stryd=LanguageManagerClass.GetText("Yards");
			string strnm = "nm";
			if (longunits)
				strnm=LanguageManagerClass.GetText("Nautical mile");
			
			if (ConfigManagerClass.unitsystem.CompareTo("metric")==0) { // metrisch 
				if (val>10000) {
					return System.Math.Round(val/1000,1) + lnbr + strkm;
				}
				else {
					return System.Math.Round(val) + lnbr + strm;
				} 
			}
			else if (ConfigManagerClass.unitsystem.CompareTo("nautic")==0) {
				if (val>10000) {
					val /= 1852;
					return System.Math.Round(val,1) + lnbr + strnm;
				}
				else {
					val *= 1.0936133;
					return System.Math.Round(val) + lnbr + stryd;
				}
			}
			else {
				if (val>10000) {
					val = val / 1000 * 0.62137;
					return System.Math.Round(val,1) + lnbr + strmi;
				}
				else {
					val *= 1.0936133;
					return System.Math.Round(val) + lnbr + stryd;
				}
			}
		}
		
		/// <summary>
		/// Fresh empty lists replace the old ones, so references still held to the old lists keep
		/// the old points.
		/// </summary>
		public void ResetRoute (double longi, double lat, double alt) 
		{
			startposition = new Position(longi,lat,alt);
			startdatetime = DateTime.Now;
			route = new ArrayList();
			waypoints = new ArrayList();
			timestamps = new ArrayList();
			routelength = 0;
			overallroutelength = 0;
			routelength_gnd = 0;
			overallroutelength_gnd = 0;
		}
		
		/// <summary>
		/// Great-circle distance in metres by the spherical law of cosines on the two unit vectors;
		/// two equator points one degree apart give 0.017453 rad * 6378388, about 111323 m.
		/// </summary>
		public double CalculateDistance(double lat1, double long1, double lat2, double long2)
		{
			try {
				// Equal points return 0 before rounding can push the Acos argument just above 1;
				// Math.Acos gives NaN outside [-1, 1], which the later check also maps to 0.
				if (lat1 == lat2 && long1 == long2) return 0;
				lat1 *= Math.PI/180;
				lat2 *= Math.PI/180;
				long1 *= Math.PI/180;
				long2 *= Math.PI/180;
				double r=6378388;
				double d = Math.Acos(
					Math.Cos(lat1) * Math.Cos(long1)
					* Math.Cos(lat2) * Math.Cos(long2)
					+ Math.Cos(lat1) * Math.Sin(long1)
					* Math.Cos(lat2) * Math.Sin(long2)
					+ Math.Sin(lat1) * Math.Sin(lat2)) * r;
				if (double.IsNaN(d)) return 0;
				
				return d;
			}
			catch (Exception e) {
				return 0;
			}
		}
		
		/// <summary>
		/// 300 m ground and a 40 m climb give sqrt(90000 + 1600), about 302.7 m.
		/// </summary>
		public double CalculateLineDistance(double lat1, double long1, double lat2, double long2, double altdiff)
		{
			try {
				double  hr = CalculateDistance(lat1,long1,lat2,long2);
				return Math.Sqrt(hr * hr + altdiff * altdiff);
			}
			catch (Exception e) {
				return 0;
			}
		}
		
		// add track point
		public void AddRoutepoint (Position pos)
		{
			double dist = 0;
			double gnddist = 0;
			// Later fixes are measured from the last stored point, the first from startposition;
			// 3D distance feeds the 3D totals, ground distance the ground totals.
			if (route.Count>0) {
				Position lastpos = (Position) route[route.Count-1];
				dist = CalculateLineDistance(lastpos.latitude,lastpos.longitude,pos.latitude,pos.longitude,pos.altitude-lastpos.altitude);
				routelength += dist;
				overallroutelength += dist;
				gnddist = CalculateDistance(lastpos.latitude,lastpos.longitude,pos.latitude,pos.longitude);
				routelength_gnd += gnddist;					
				overallroutelength_gnd += gnddist;
			}
			else {
				dist = CalculateLineDistance(startposition.latitude,startposition.longitude,pos.latitude,pos.longitude,pos.altitude-startposition.altitude);
				routelength += dist;
				overallroutelength += dist;
				gnddist = CalculateDistance(startposition.latitude,startposition.longitude,pos.latitude,pos.longitude);
				routelength_gnd += gnddist;					
				overallroutelength_gnd += gnddist;
			}
			// The 3D distance is tested, so a purely vertical move is stored too and the next point
			// is measured from it.
			if (dist > 0) // avoid double track points while standstill
				route.Add(pos);
		}
		
		// add waypoint
		public void AddWaypoint (Waypoint wayp)
		{
			// Only the leg totals restart; the waypoint is not added to the route.
			waypoints.Add (wayp);
			routelength = 0;
			routelength_gnd = 0;
		}
		
		// add timestamp
		public void AddTimestamp (Timestamp ts)
		{
			timestamps.Add(ts);
		}
		
		//export KML
		public bool ExportToKML (string filename, string routename, string routedescription)
		{
			// Returns false on any exception, true otherwise.
			ExportProcessForm epf = new ExportProcessForm("googleearth.gif");
			XmlTextWriter xtw = null;
			try {
				epf.ProgressBarMinValue=0;
				epf.Show();
				
				Position pos;
				Waypoint wayp;
				Timestamp ts;
				string posstring;
				// Numbers go through ToString with a comma separator turned into a point, so the
				// file uses points whatever the device culture.
				xtw = new XmlTextWriter(filename, Encoding.UTF8);
				xtw.WriteStartElement("kml");
				xtw.WriteAttributeString("xmlns","http://earth.google.com/kml/2.0");
				xtw.WriteStartElement("Folder");
				xtw.WriteElementString("name",routename);
				xtw.WriteStartElement("description");
				xtw.WriteCData(routedescription);
				xtw.WriteEndElement();
				if (waypoints.Count>0) {
					epf.ProgressBarMaxValue=waypoints.Count;
					epf.SetStatusText(LanguageManagerClass.GetText("Waypoints"));
					xtw.WriteStartElement("Folder");
					xtw.WriteElementString("name",LanguageManagerClass.GetText("Waypoints"));
					for (int i=0;i<waypoints.Count;i++) {
						epf.SetProgressValue(i);
						wayp = (Waypoint)waypoints[i];
						xtw.WriteStartElement("Placemark");
						xtw.WriteElementString("name",wayp.name);
						xtw.WriteStartElement("description");
						// CR/LF pairs become <br> so line breaks survive as HTML inside the CDATA.
						xtw.WriteCData(wayp.description.Replace("\r\n","<br>"));
						xtw.WriteEndElement();
						xtw.WriteStartElement("LookAt");
						xtw.WriteElementString("longitude",wayp.longitude.ToString().Replace(",","."));
						xtw.WriteElementString("latitude",wayp.latitude.ToString().Replace(",","."));
						xtw.WriteElementString("range",(wayp.altitude+300).ToString().Replace(",","."));
						xtw.WriteEndElement();
						xtw.WriteStartElement("Style");
						xtw.WriteStartElement("IconStyle");
						xtw.WriteStartElement("Icon");
						xtw.WriteElementString("href","root://icons/palette-4.png");
						xtw.WriteElementString("x","160");
						xtw.WriteElementString("y","128");
						xtw.WriteElementString("w","32");
						xtw.WriteElementString("h","32");
						xtw.WriteEndElement();
						xtw.WriteEndElement();
						xtw.WriteEndElement();
						xtw.WriteStartElement("Point");
						// KML coordinates run longitude, latitude, altitude, comma-separated.
						posstring = wayp.longitude.ToString().Replace(",",".") + "," + wayp.latitude.ToString().Replace(",",".") + "," + wayp.altitude.ToString().Replace(",",".");
						xtw.WriteElementString("coordinates",posstring);
						xtw.WriteEndElement();
						xtw.WriteEndElement();
					}
					xtw.WriteEndElement();
				}
				if (timestamps.Count>0) {
					epf.ProgressBarMaxValue=timestamps.Count;
					xtw.WriteStartElement("Folder");
					xtw.WriteElementString("name",LanguageManagerClass.GetText("Timestamps"));
					for (int i=0;i<timestamps.Count;i++) {
						epf.ProgressBarMaxValue=timestamps.Count;
						epf.SetStatusText(LanguageManagerClass.GetText("Timestamps"));
						ts = (Timestamp)timestamps[i];
						xtw.WriteStartElement("Placemark");
						xtw.WriteElementString("name",ts.timestamp);
						xtw.WriteStartElement("LookAt");
						xtw.WriteElementString("longitude",ts.longitude.ToString().Replace(",","."));
						xtw.WriteElementString("latitude",ts.latitude.ToString().Replace(",","."));
						xtw.WriteEndElement();
						xtw.WriteStartElement("Style");
						xtw.WriteStartElement("IconStyle");
						xtw.WriteStartElement("Icon");
						xtw.WriteElementString("href","root://icons/palette-4.png");
						xtw.WriteElementString("x","0");
						xtw.WriteElementString("y","128");
						xtw.WriteElementString("w","32");
						xtw.WriteElementString("h","32");
						xtw.WriteEndElement();
						xtw.WriteEndElement();
						xtw.WriteEndElement();
						xtw.WriteStartElement("Point");
						posstring = ts.longitude.ToString().Replace(",",".") + "," + ts.latitude.ToString().Replace(",",".") + "," + ts.altitude.ToString().Replace(",",".");
						xtw.WriteElementString("coordinates",posstring);
						xtw.WriteEndElement();
						xtw.WriteEndElement();
					}
					xtw.WriteEndElement();
				}
				// write route
				epf.ProgressBarMaxValue=route.Count;
				epf.SetStatusText(LanguageManagerClass.GetText("Route"));
				xtw.WriteStartElement("Placemark");
				xtw.WriteElementString("name",LanguageManagerClass.GetText("Route"));
				xtw.WriteStartElement("LookAt");
				// The route view centres on the session start, not the first route point.
				xtw.WriteElementString("longitude",startposition.longitude.ToString().Replace(",","."));
				xtw.WriteElementString("latitude",startposition.latitude.ToString().Replace(",","."));
				xtw.WriteElementString("range",(startposition.altitude+300).ToString().Replace(",","."));
				xtw.WriteEndElement();
				xtw.WriteStartElement("Style");
				xtw.WriteStartElement("IconStyle");
				xtw.WriteStartElement("Icon");
				xtw.WriteElementString("href","root://icons/palette-4.png");
				xtw.WriteElementString("x","32");
				xtw.WriteElementString("y","160");
				xtw.WriteElementString("w","32");
				xtw.WriteElementString("h","32");
				xtw.WriteEndElement();
				xtw.WriteEndElement();
				xtw.WriteStartElement("LineStyle");
				xtw.WriteElementString("color","ffe1e1c8");
				xtw.WriteElementString("width","2");
				xtw.WriteEndElement();
				xtw.WriteEndElement();
				xtw.WriteStartElement("LineString");
				posstring = "";
				// Points are joined by spaces and the trailing one trimmed; an empty route writes
				// an empty coordinates element.
				for (int i=0;i<route.Count;i++) {
					epf.SetProgressValue(i);
					pos = (Position)route[i];
					posstring += pos.longitude.ToString().Replace(",",".") + "," + pos.latitude.ToString().Replace(",",".") + "," + pos.altitude.ToString().Replace(",",".") + " ";
				}
				posstring = posstring.Trim();
				xtw.WriteElementString("coordinates",posstring);
				xtw.WriteEndElement();
				xtw.WriteEndElement();
				xtw.WriteEndElement();
				xtw.WriteEndElement();
				xtw.Close();
				epf.Close();
				epf.Dispose();
			}
			catch (Exception e) {
				// The file and the progress window go with a failed export too.
				try { if (xtw != null) xtw.Close(); } catch (Exception) {}
				epf.Dispose();
				return false;
			}
			return true;
		}
	}
}
