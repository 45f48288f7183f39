/*
 * One longitude, latitude and altitude; waypoints and timestamps build on it.
 */
namespace GPSmeterPPC
{
	public class Position
	{
		public double longitude = 0;
		public double latitude = 0;
		public double altitude = 0;
		
		public Position(double longi, double lat, double altitude)
		{
			longitude = longi;
			latitude = lat;
			this.altitude = altitude;
		}
	}
}
