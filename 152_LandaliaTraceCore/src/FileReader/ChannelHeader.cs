using System.Collections.Generic;

namespace Landalia.Trace.Core.FileReader
{
    /// <summary>
    /// Fields of one channel block in a trace header file. Unnamed fields keep their numeric
    /// command codes.
    /// </summary>
    public class ChannelHeader
    {
        public long ChannelStartTime { get; set; }

        public long GlobalEndTime { get; set; }

        public int NoOfValues { get; set; }

        public string BinFileName { get; set; } = string.Empty;

        public string ChannelName { get; set; } = string.Empty;

        public string DataType { get; set; } = string.Empty;

        /// <summary>
        /// Kept as text and parsed with Constants.NumberFormat wherever it is used.
        /// </summary>
        public string ScalingFactor { get; set; } = string.Empty;

        public string StartValue { get; set; } = string.Empty;

        public string TimeAxis { get; set; } = string.Empty;

        public string UCmd201 { get; set; } = string.Empty;

        public string UCmd221 { get; set; } = string.Empty;

        public string UCmd250 { get; set; } = string.Empty;

        public string UCmd251 { get; set; } = string.Empty;

        /// <summary>
        /// A list because a "°/s" unit also gets "U/min" added as an alternative unit.
        /// </summary>
        public List<string> Unit { get; set; } = new List<string>();

        public string WriteOrientation { get; set; } = string.Empty;
    }
}
