using System.Xml.Serialization;

namespace BelneVel.RoboTeam.FileModel
{
    /// <summary>
    /// Version of the XML schema a file follows.
    /// </summary>
    public class Schema
    {
        [XmlAttribute("Version")]
        public string Version { get; set; }
    }
}
