/*
 * Maps an adapter system name to an option name, which
 * XmlGenerationConfiguration.GetOptionForAdapter returns.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.Configuration
{
    public class Option
    {
        [XmlAttribute("adapter")]
        public string AdapterSystemName { get; set; }
        [XmlAttribute("name")]
        public string Name { get; set; }
    }
}
