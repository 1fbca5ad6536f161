using System;
using System.Globalization;
using System.Linq;

namespace Landalia.Trace.Core.FileReader
{
	/// <summary>
	/// Methods for time calculation
	/// </summary>
	public static class TimeCalculationHelper
	{
		/// <summary>
		/// Should Create an Date Time Out of nanoseconds starting from 00:00:00 of startDate
		/// </summary>
		/// <param name="nanoSeconds"></param>
		/// <param name="globalHeader"></param>
		/// <returns></returns>
		public static long CalculateEndPointInMicroSeconds(string nanoSeconds, GlobalHeader globalHeader)
		{

			//Parse Nanoseconds
			var convertedNSItem = long.Parse(nanoSeconds) / 1000;

			//Parse Date and Time Out of GlobalHeader
			var convertedStartDate = DateTime.ParseExact(string.Format(CultureInfo.InvariantCulture, "{0} {1}", globalHeader.Date, globalHeader.Time),
				"dd.MM.yyyy HH:mm:ss",
				CultureInfo.CreateSpecificCulture("de-DE").DateTimeFormat);

			// Ticks are 100 ns units, so dividing by 10 gives microseconds since 0001-01-01; the
			// offset (nanoseconds divided by 1000, truncated) is added on top. Example: "2500" ns
			// adds 2 µs.
			return (convertedStartDate.Ticks / 10) + convertedNSItem;
		}

		/// <summary>
		/// Calculate Total duration in microseconds
		/// </summary>
		/// <param name="timeHeader"></param>
		/// <param name="nfi"></param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"></exception>
		public static long CalculateTimeRangeFromIntervalWithRate(TraceHeader timeHeader, NumberFormatInfo nfi)
		{
			// A null ChannelHeaders list is reported as ArgumentNullException, even though
			// timeHeader itself is a struct and cannot be null.
			if (timeHeader.ChannelHeaders == null)
			{
				throw new ArgumentNullException("timeHeader is null");
			}
			
			// The time channel is matched case-insensitively by the name "zeit"; the first match
			// wins if names repeat.
			var headerElement =
				timeHeader.ChannelHeaders.FirstOrDefault(x => x.ChannelName.ToLower(CultureInfo.InvariantCulture).Equals("zeit"));

			// No time channel also throws ArgumentNullException, so callers cannot tell the two
			// failures apart by type.
			if (headerElement == null)
			{
				throw new ArgumentNullException("No time header ist found");
			}

			//Calculate Duration in Microseconds
			return (long)(headerElement.NoOfValues * (double.Parse(headerElement.ScalingFactor, nfi)) * 1000000.0);
		}
	}
}
