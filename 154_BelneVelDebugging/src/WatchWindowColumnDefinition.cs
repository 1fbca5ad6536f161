using System.Diagnostics;
using Syritia.Components;
using System.Xml.Serialization;

namespace BelneVel.Debugging
{
    /// <summary>
    /// Store the configuration for watch window columns
    /// </summary>
    [DebuggerDisplay("Width={Width}, Inidex={Index}, Visible={true}")]
    public class WatchWindowColumnDefinition : SyritiaComponentConfiguration
    {
        /// <summary>
        /// Position index
        /// </summary>
        [XmlAttribute]
        public int Index { get; set; }

        /// <summary>
        /// Visible or hidden
        /// </summary>
        [XmlAttribute]
        public bool Visible { get; set; }

        /// <summary>
        /// Width of column
        /// </summary>
        [XmlAttribute]
        public int Width { get; set; }
    }
}
