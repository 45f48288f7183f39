/*
 * A position stamped at creation with the local time as text, which the KML export uses as its
 * name.
 */
using System;
using System.Windows.Forms;

namespace GPSmeterPPC
{
	public class Timestamp : Position
	{
		public string timestamp = null;

		public Timestamp(double longi, double lat, double altitude)
		:base(longi,lat,altitude)
		{
			longitude = longi;
			latitude = lat;
			this.altitude = altitude;
			timestamp = System.DateTime.Now.ToString();
		}
	}
}
