/*
 * One axis entry: integer ID and SupplyChannel attributes and the name of its config file.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.NextGenDriveTech
{
    public class Axis
    {
        [XmlAttribute]
        public int ID { get; set; }

        [XmlAttribute]
        public int SupplyChannel { get; set; }

        [XmlAttribute]
        public string ConfigFile { get; set; }
    }
}
