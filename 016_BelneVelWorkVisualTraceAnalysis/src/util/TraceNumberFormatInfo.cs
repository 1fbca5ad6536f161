/*
 * Shares one culture-independent NumberFormatInfo whose decimal separator is '.', built once in
 * the static constructor; the instance stays writable.
 */
using System.Globalization;

namespace BelneVel.WorkVisual.Trace.Analysis.util
{
    public static class TraceNumberFormatInfo
    {
        public static NumberFormatInfo Instance { get; private set; }

        static TraceNumberFormatInfo()
        {
            Instance = new NumberFormatInfo();
            Instance.NumberDecimalSeparator = ".";
        }
    }
}
