/*
 * Turns NMEA 0183 text lines into typed readings delivered through events. Parse requires a
 * leading "$" and, when a "*" is present, a matching XOR checksum. It then strips the checksum,
 * splits on commas and hands the fields to one handler per sentence type. Each handler raises only
 * events that have subscribers and whose fields are non-empty. Malformed numbers and too few
 * fields are caught and reported as false. Fix status is raised anew by every $GPRMC, since no
 * parsing state is kept between sentences.
 */
using System;
using System.Globalization;

namespace GPSmeterPPC
{
	/// <summary>
	/// Parses NMEA 0183 sentences ($GPRMC, $GPGGA, $GPGSA) and raises an event for each reading.
	/// </summary>
	public class NMEAInterpreter
	{
		public delegate void PositionReceivedEventHandler(double latitude, double longitude);
		public delegate void PDOPReceivedEventHandler(double value);
		public delegate void SpeedReceivedEventHandler(double value);
		public delegate void AltitudeReceivedEventHandler(double value);
		public delegate void BearingReceivedEventHandler(double value);
		public delegate void DateTimeChangedEventHandler(DateTime value);
		public delegate void SatellitesCountReceivedEventHandler(int value);
		public delegate void FixObtainedEventHandler();
		public delegate void FixLostEventHandler();

		public event PositionReceivedEventHandler PositionReceived;
		public event PDOPReceivedEventHandler PDOPReceived;
		public event SpeedReceivedEventHandler SpeedReceived;
		public event AltitudeReceivedEventHandler AltitudeReceived;
		public event BearingReceivedEventHandler BearingReceived;
		public event DateTimeChangedEventHandler DateTimeChanged;
		public event SatellitesCountReceivedEventHandler SatellitesCountReceived;
		public event FixObtainedEventHandler FixObtained;
		public event FixLostEventHandler FixLost;

		/// <summary>
		/// Invariant culture keeps "." as the decimal separator and parses NMEA numbers the same
		/// whatever the device culture is.
		/// </summary>
		private static readonly CultureInfo nmeaculture = CultureInfo.InvariantCulture;

		/// <summary>
		/// Returns whether the sentence was understood. A sentence with a wrong checksum, or of
		/// a kind not handled here, raises nothing.
		/// </summary>
		public bool Parse(string sentence)
		{
			if (sentence == null || !sentence.StartsWith("$")) return false;
			int star = sentence.IndexOf('*');
			// A sentence with no "*" is accepted without a checksum check.
			if (star >= 0)
			{
				if (!IsValidChecksum(sentence, star)) return false;
				// Cutting off "*hh" keeps the checksum out of the last field, so for example GSA's
				// final DOP field still parses as a number.
				sentence = sentence.Substring(0, star);
			}
			string[] words = sentence.Split(',');
			try
			{
				// Any other sentence type leaves the switch and ends as false.
				switch (words[0])
				{
					case "$GPRMC": return ParseGPRMC(words);
					case "$GPGGA": return ParseGPGGA(words);
					case "$GPGSA": return ParseGPGSA(words);
				}
			}
			catch (FormatException)
			{
			}
			catch (IndexOutOfRangeException)
			{
			}
			return false;
		}

		private static bool IsValidChecksum(string sentence, int star)
		{
			int checksum = 0;
			// XOR of every character strictly between "$" and "*", so neither delimiter is
			// included.
			for (int i = 1; i < star; i++) checksum ^= sentence[i];
			// Trim drops a trailing CR/LF, and ToUpper lets a lower-case checksum such as "0a"
			// match the "X2" form "0A".
			return sentence.Substring(star + 1).Trim().ToUpper(nmeaculture) == checksum.ToString("X2", nmeaculture);
		}

		private bool ParseGPRMC(string[] words)
		{
			// Only status "A" counts as a fix; anything else, such as "V", raises FixLost and
			// returns true without reading the other fields.
			if (words[2] != "A")
			{
				if (FixLost != null) FixLost();
				return true;
			}
			if (FixObtained != null) FixObtained();
			// Position is raised only when both latitude and longitude are present; S or W makes
			// the value negative.
			if (words[3].Length > 0 && words[5].Length > 0 && PositionReceived != null)
				PositionReceived(ToDegrees(words[3], 2, words[4] == "S"), ToDegrees(words[5], 3, words[6] == "W"));
			if (words[7].Length > 0 && SpeedReceived != null)
				SpeedReceived(double.Parse(words[7], nmeaculture));
			if (words[8].Length > 0 && BearingReceived != null)
				BearingReceived(double.Parse(words[8], nmeaculture));
			// The date field (ddmmyy) is joined with the first six time characters (hhmmss), which
			// drops any fractional seconds; the result is marked as UTC.
			if (words[1].Length >= 6 && words[9].Length == 6 && DateTimeChanged != null)
			{
				DateTime utc = DateTime.ParseExact(words[9] + words[1].Substring(0, 6), "ddMMyyHHmmss", nmeaculture);
				DateTimeChanged(DateTime.SpecifyKind(utc, DateTimeKind.Utc));
			}
			return true;
		}

		private bool ParseGPGGA(string[] words)
		{
			// In GGA, field 7 is the number of satellites in use and field 9 the altitude.
			if (words[7].Length > 0 && SatellitesCountReceived != null)
				SatellitesCountReceived(int.Parse(words[7], nmeaculture));
			if (words[9].Length > 0 && AltitudeReceived != null)
				AltitudeReceived(double.Parse(words[9], nmeaculture));
			return true;
		}

		private bool ParseGPGSA(string[] words)
		{
			// Field 15 is PDOP; it follows twelve satellite-ID fields that may be empty, and they
			// must still be present for the index to exist.
			if (words[15].Length > 0 && PDOPReceived != null)
				PDOPReceived(double.Parse(words[15], nmeaculture));
			return true;
		}

		/// <summary>
		/// Turns "ddmm.mmmm" (latitude, two degree digits) or "dddmm.mmmm" (longitude, three)
		/// into signed decimal degrees.
		/// </summary>
		private static double ToDegrees(string value, int degreedigits, bool negative)
		{
			// Example: "5231.2000" with two degree digits gives 52 + 31.2/60 = 52.52; "01324.3000"
			// with three gives 13 + 24.3/60 = 13.405.
			double degrees = double.Parse(value.Substring(0, degreedigits), nmeaculture)
				+ double.Parse(value.Substring(degreedigits), nmeaculture) / 60.0;
			return negative ? -degrees : degrees;
		}
	}
}
