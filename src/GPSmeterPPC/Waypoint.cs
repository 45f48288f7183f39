/*
 * A named position with a free-text description and creation time; the newest one's name labels
 * the current leg's start.
 */
using System;

namespace GPSmeterPPC
{
	public class Waypoint:Position
	{
		public DateTime datetime;
		public string name = null;
		public string description = null;
		
		public Waypoint(double longi, double lat, double altitude, string name, string description)
		:base(longi,lat,altitude)
		{
			longitude = longi;
			latitude = lat;
			this.altitude = altitude;
			this.name = name;
			this.description = description;
			datetime = DateTime.Now;
		}
	}
}
