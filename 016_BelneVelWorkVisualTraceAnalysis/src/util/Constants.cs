using System.IO;

namespace BelneVel.WorkVisual.Trace.Analysis.util
{
    /// <summary>
    /// Provides all constants for trace and its analytic
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Results live in a "TraceResults" subfolder of the application data path; the trailing
        /// backslash lets callers append a file name directly.
        /// </summary>
        public static string TraceResultDirectory = Path.Combine(Syritia.Components.ApplicationPaths.ApplicationDataPath) + "\\" + "TraceResults\\";

        /// <summary>
        /// Suffix of a trace result file name, giving "_PROG.TXT".
        /// </summary>
        public static string TraceResultEnding = "_" + "PROG" + ".TXT";

        /// <summary>
        /// Name of the time channel
        /// </summary>
        public static string TimeChannelName = "Zeit";

        /// <summary>
        /// Represents file type Dat
        /// </summary>
        public static string DatFileEnding = ".dat";


        public const string TitleRscKey = "TraceAnalysis#CaptionMainView";
        public const string DialogDeleteTrace = "DialogMessageDeleteTrace";
        public const string DialogDeleteRemoteTrace = "DialogMessageDeleteRemoteTrace";
        public const string DialogDeleteTraceError = "DialogMessageDeleteTraceError";
        public const string DialogDeleteRemoteTraceError = "DialogMessageDeleteRemoteTraceError";
        public const string DialogDownloadRemoteTraceError = "DialogMessageDownloadRemoteTraceError";
        public const string BitfieldUnit = "Bitfield";
        /// <summary>
        /// Number of bits shown for a channel whose unit is BitfieldUnit.
        /// </summary>
        public const int BitfieldLength = 16;
        public const string TraceID = "TraceAnalysis";
        /// <summary>
        /// Code page name used when reading and writing .dat trace files.
        /// </summary>
        public const string DatFileEncoding = "Windows-1252";
        public const string DegreePerSecondUnit = "°/s";
        public const string RoundsPerMinuteUnit = "U/min";

        /// <summary>
        /// The default value for the tooltip legacy names setting of the trace analysis app.
        /// </summary>
        public static readonly bool DefaultIsLegacyNamesTooltipActive = false;
    }
}
