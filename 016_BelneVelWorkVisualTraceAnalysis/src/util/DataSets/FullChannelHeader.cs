using System.Collections.Generic;
using System.IO;
using Landalia.Trace.Core.FileReader;

namespace BelneVel.WorkVisual.Trace.Analysis.util.DataSets
{
    /// <summary>
    /// A channel header together with the trace result it belongs to, the module (the part of the
    /// dat file name after "TraceName_") and the dat file it was read from.
    /// </summary>
    public class FullChannelHeader : ChannelHeader
    {
        /// <summary>
        /// Copies <paramref name="header"/> and names its trace result and dat file.
        /// </summary>
        /// <param name="header">Channel header read from the dat file.</param>
        /// <param name="traceName">Trace result name.</param>
        /// <param name="datFileFullPath">Full path of the dat file.</param>
        public FullChannelHeader(ChannelHeader header, string traceName, string datFileFullPath)
        {
            this.ChannelStartTime = header.ChannelStartTime;
            this.GlobalEndTime = header.GlobalEndTime;
            this.NoOfValues = header.NoOfValues;
            this.BinFileName = header.BinFileName;
            this.ChannelName = header.ChannelName;
            this.DataType = header.DataType;
            this.ScalingFactor = header.ScalingFactor;
            this.StartValue = header.StartValue;
            this.TimeAxis = header.TimeAxis;
            this.UCmd201 = header.UCmd201;
            this.UCmd221 = header.UCmd221;
            this.UCmd250 = header.UCmd250;
            this.UCmd251 = header.UCmd251;
            this.Unit = new List<string>(header.Unit);
            this.WriteOrientation = header.WriteOrientation;

            this.TraceName = traceName;
            this.DatFileFullPath = datFileFullPath;

            // The dat file of a module is named "<trace name>_<module>.dat".
            var fileName = Path.GetFileNameWithoutExtension(datFileFullPath) ?? string.Empty;
            this.ModuleName = fileName.StartsWith(traceName + "_")
                ? fileName.Substring(traceName.Length + 1)
                : fileName;
        }

        /// <summary>
        /// Gets or sets the trace result name.
        /// </summary>
        public string TraceName { get; set; }

        /// <summary>
        /// Gets or sets the module name.
        /// </summary>
        public string ModuleName { get; set; }

        /// <summary>
        /// Gets or sets the full path of the dat file the header was read from.
        /// </summary>
        public string DatFileFullPath { get; set; }

        /// <summary>
        /// Trace, module and channel: the text the selected channels are compared by.
        /// </summary>
        public override string ToString()
        {
            return this.TraceName + "_" + this.ModuleName + ": " + this.ChannelName;
        }
    }
}
