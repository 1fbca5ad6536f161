/*
 * Converts SNN date and time strings between their stored form and the decimal or hexadecimal
 * input modes. A date is kept as "yyyy-MM-dd" and shown as a 16-bit day count since 1972-01-01. A
 * time is kept as "HH:mm:ss.fff" and shown as milliseconds since midnight. Convert renders the
 * stored form for a mode, and ConvertBack parses user input back into it, while Date mode passes
 * strings through unchanged in both directions.
 */
using LanviTix.SafetyConfiguration.Contracts.Enums;
using System;
using System.Globalization;

namespace LanviTix.SafetyConfiguration.UI.CommunicationParameters
{
    internal static class SnnDateConverter
    {
        const string SnnDateFormat = "yyyy-MM-dd";
        static readonly DateTime StartDate = new DateTime(1972, 1, 1);

        internal static string Convert(string snnDate, SafetyNetworkSnnInputMethod inputMethod)
        {
            switch (inputMethod)
            {
                case SafetyNetworkSnnInputMethod.Date:
                    return snnDate;

                case SafetyNetworkSnnInputMethod.Decimal:
                    // For example, "1972-02-01" is 31 days after StartDate, which gives "31" here
                    // and "1F" in the hexadecimal case.
                    ushort seconds = GetTimeSpanDays(snnDate);
                    return seconds.ToString();

                case SafetyNetworkSnnInputMethod.Hexadecimal:
                    ushort second = GetTimeSpanDays(snnDate);
                    return second.ToString("X");

                default:
                    // Any enum value outside the three handled modes throws.
                    throw new ArgumentException($"Unknown input method {inputMethod}.");
            }
        }

        internal static string ConvertBack(string snnDate, SafetyNetworkSnnInputMethod inputMethod)
        {
            switch (inputMethod)
            {
                case SafetyNetworkSnnInputMethod.Date:
                    return snnDate;

                case SafetyNetworkSnnInputMethod.Decimal:
                    // Decimal and hex input are parsed as a day count since StartDate and turned
                    // back into a date.
                    return StartDate.AddDays(uint.Parse(snnDate)).ToString(SnnDateFormat, CultureInfo.InvariantCulture);

                case SafetyNetworkSnnInputMethod.Hexadecimal:
                    // Hex input is parsed without a 0x prefix, e.g. "1F" is 31 days, giving
                    // "1972-02-01".
                    return StartDate.AddDays(uint.Parse(snnDate, NumberStyles.HexNumber)).ToString(SnnDateFormat, CultureInfo.InvariantCulture);

                default:
                    throw new ArgumentException($"Unknown input method {inputMethod}.");
            }
        }

        static ushort GetTimeSpanDays(string snnDate)
        {
            DateTime date = DateTime.ParseExact(snnDate, SnnDateFormat, CultureInfo.InvariantCulture);
            // ParseExact throws a FormatException on text not matching SnnDateFormat. The cast
            // keeps the low 16 bits in the default unchecked context, so day counts above 65535,
            // or dates before StartDate, wrap around.
            return (ushort)date.Subtract(StartDate).Days;
        }
    }

    internal static class SnnTimeConverter
    {
        const string SnnTimeFormat = "HH:mm:ss.fff";

        internal static string Convert(string snnTime, SafetyNetworkSnnInputMethod inputMethod)
        {
            switch (inputMethod)
            {
                case SafetyNetworkSnnInputMethod.Date:
                    return snnTime;

                case SafetyNetworkSnnInputMethod.Decimal:
                    // For example, "00:00:01.500" gives 1500, which the hexadecimal case renders
                    // as "5DC".
                    uint milliseconds = GetTimeSpanMilliseconds(snnTime);
                    return milliseconds.ToString();

                case SafetyNetworkSnnInputMethod.Hexadecimal:
                    uint millisecond = GetTimeSpanMilliseconds(snnTime);
                    return millisecond.ToString("X");

                default:
                    throw new ArgumentException($"Unknown input method {inputMethod}.");
            }
        }

        internal static string ConvertBack(string snnTime, SafetyNetworkSnnInputMethod inputMethod)
        {
            switch (inputMethod)
            {
                case SafetyNetworkSnnInputMethod.Date:
                    return snnTime;

                case SafetyNetworkSnnInputMethod.Decimal:
                    // The milliseconds are added to midnight of DateTime.MinValue and only the
                    // time of day is formatted, so 1500 gives "00:00:01.500". Values of 86400000
                    // or more roll into the next day and lose the day part, e.g. 86400000 gives
                    // "00:00:00.000".
                    return DateTime.MinValue.AddMilliseconds(uint.Parse(snnTime)).ToString(SnnTimeFormat, CultureInfo.InvariantCulture);

                case SafetyNetworkSnnInputMethod.Hexadecimal:
                    return DateTime.MinValue.AddMilliseconds(uint.Parse(snnTime, NumberStyles.HexNumber)).ToString(SnnTimeFormat, CultureInfo.InvariantCulture);

                default:
                    throw new ArgumentException($"Unknown input method {inputMethod}.");
            }
        }

        static uint GetTimeSpanMilliseconds(string snnTime)
        {
            DateTime date = DateTime.ParseExact(snnTime, SnnTimeFormat, CultureInfo.InvariantCulture);
            // Subtracting the date part leaves the time of day. The result is under one day, at
            // most 86399999 ms, so it fits in a uint.
            return (uint)(date - date.Date).TotalMilliseconds;
        }
    }
}
