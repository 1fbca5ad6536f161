/*
 * A shared number format with '.' as decimal separator, used to parse and write scaling factors,
 * plus two unit strings.
 */
using System.Globalization;

namespace Landalia.Trace.Core.FileReader
{
    public static class Constants
    {
        public static readonly NumberFormatInfo NumberFormat = new NumberFormatInfo {NumberDecimalSeparator = "."};

        public static readonly string DegreePerSecondUnit = "°/s";
        public static readonly string RoundsPerMinuteUnit = "U/min";
    }
}
