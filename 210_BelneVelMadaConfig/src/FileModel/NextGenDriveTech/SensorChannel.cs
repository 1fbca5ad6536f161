/*
 * One sensor channel, written as a Channel element, with an integer ID and its config file name.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.NextGenDriveTech
{
    public class SensorChannel
    {
        [XmlAttribute]
        public int ID { get; set; }

        [XmlAttribute]
        public string ConfigFile { get; set; }
    }
}
