using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelneVel.Trace.Config.Model.Config
{
    /// <summary>
    /// A module recorded by a trace configuration: its sample rate (microseconds) and channel ids.
    /// </summary>
    public class Module
    {
        public string Name { get; set; }

        public int Rate { get; set; }

        [XmlElement("Channel")]
        public List<int> Channel { get; set; } = new List<int>();
    }
}
