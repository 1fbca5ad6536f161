using System.Xml.Serialization;

namespace BelneVel.RoboTeam.FileModel
{
    /// <summary>
    /// Version of the controller software a file is written for, e.g. "LANDALIA V8.3".
    /// </summary>
    public class Info
    {
        [XmlAttribute("Version")]
        public string Version { get; set; }
    }
}
