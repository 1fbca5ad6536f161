/*
 * Holds one Version string, read and written as an XML attribute.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileHelper
{
    public class Info
    {
        [XmlAttribute]
        public string Version { get; set; }
    }
}
