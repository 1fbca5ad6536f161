/*
 * Serializable language entry whose name is read from the value attribute.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.Configuration
{
    public class Language
    {
        [XmlAttribute("value")]
        public string Name { get; set; }
    }
}
