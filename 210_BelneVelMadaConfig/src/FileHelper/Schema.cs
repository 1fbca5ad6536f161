/*
 * A single Version string, carried as an XML attribute of its element.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileHelper
{
    public class Schema
    {
        [XmlAttribute]
        public string Version { get; set; }
    }
}
