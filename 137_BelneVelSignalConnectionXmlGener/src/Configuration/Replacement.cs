/*
 * Pair of a pattern and its replacement text, read from attributes.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.Configuration
{
    public class Replacement
    {
        [XmlAttribute("pattern")]
        public string Pattern { get; set; }
        [XmlAttribute("replacement")]
        public string Replace { get; set; }
    }
}
