using System.Xml.Serialization;

namespace BelneVel.RoboTeam.FileModel.KSS83
{
    /// <summary>
    /// Version header of the controller's XML configuration files.
    /// </summary>
    public class Version
    {
        [XmlElement("Info")]
        public Info Info { get; set; }

        [XmlElement("Schema")]
        public Schema Schema { get; set; }

        [XmlAttribute("Label")]
        public string Label { get; set; }
    }
}
