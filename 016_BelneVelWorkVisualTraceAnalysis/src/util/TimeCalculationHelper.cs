using BelneVel.CoreUtil.ExtensionMethods;
using System;
using System.Globalization;
using System.Linq;

namespace BelneVel.WorkVisual.Trace.Analysis.util
{
    using BelneVel.WorkVisual.Trace.Analysis.TraceFileImporter;
    using ChannelHeader = Landalia.Trace.Core.FileReader.ChannelHeader;
    using GlobalHeader = Landalia.Trace.Core.FileReader.GlobalHeader;

    /// <summary>
    /// This class helps by calculation time like zero time
    /// </summary>
    public static class TimeCalculationHelper
    {
        /// <summary>
        /// Calculates the end point in micro seconds from an content of the headers.nsec property.
        /// The nsec (nanosecond) value is a long type. It is divided by 1 * 10^3 to obtain
        /// micro seconds and added to the date and time stored in the GlobalHeader.
        /// </summary>
        /// <param name="nanoSeconds"> A long value represented by a string </param>
        /// <param name="globalHeader"> Time stamp overall begining per date and time in GlobalHeader </param>
        /// <returns> </returns>
        public static Int64 CalculateEndPointInMicroSeconds(string nanoSeconds, GlobalHeader globalHeader)
        {
            // Integer division truncates to whole microseconds, e.g. "2500999" ns gives 2500.
            // Int64.Parse throws on text that is not an integer or does not fit in a long. The
            // header date and time must match "dd.MM.yyyy HH:mm:ss" exactly, or ParseExact throws
            // FormatException.
            Int64 nsec = Int64.Parse(nanoSeconds) / 1000;

            // parse the date and time in "deDE"-standard
            var dtTime = DateTime.ParseExact("{0} {1}".FormatInvariant(globalHeader.date, globalHeader.time), "dd.MM.yyyy HH:mm:ss", CultureInfo.CreateSpecificCulture("de-DE"));
            // DateTime ticks are 100 ns, so Ticks / 10 gives microseconds since DateTime.MinValue,
            // and the recorded offset is added in the same unit.
            var time = (dtTime.Ticks / 10) + nsec;
            return time;
        }

        /// <summary>
        /// Calculates the time range of data provided within a trace file.
        /// A trace file stores it contents as raw values as well as frequency and time scales, which
        /// are part of each trace file header.
        /// So, with the magic frequency (<see cref="ChannelHeader.noOfValues"/>) multiplicated by interval or time scale (<see cref="ChannelHeader.scalingFactor"/>),
        /// we are able to determine the time range for a trace file content.
        /// The result is a long value of the intended time range which can also be used in
        /// long calculations with other time information.
        /// </summary>
        /// <param name="timeHeader"> A header of type TraceHeader with channel informaton. </param>
        /// <param name="nfi"> A NumberFormatInfo instance with information about the formatting type and language. </param>
        /// <returns> A long value of the intended time range. </returns>
        public static Int64 CalculateTimeRangeFromIntervalWithRate(TraceHeader timeHeader, NumberFormatInfo nfi)
        {
            if (timeHeader.chanHeaders == null) throw new NullReferenceException("timeHeader is null");

            // Only channels up to the match are checked, and each of their names must be non-null.
            // The name is compared with "zeit" ignoring case.
            ChannelHeader timeTraceHeader = timeHeader.chanHeaders.FirstOrDefault(x => x.channelName.ToLower().Equals("zeit"));
            if (timeTraceHeader == null) throw new NullReferenceException("No time header ist found");

            // Number of values times the scaling factor, parsed with nfi. E.g. 1000 values at
            // "0.004" give 4, which times 1e6 and truncated to long is 4000000.
            double frequencyClockRate = timeTraceHeader.noOfValues * double.Parse(timeTraceHeader.scalingFactor, nfi);
            var result = (long)(frequencyClockRate * 1e6);

            return result;
        }
    }
}
