/*
 * One axis entry of SimuAxes, with ID and ConfigFile both kept as strings.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.SimuAxes
{
    public class Axis
    {
        [XmlAttribute]
        public string ID { get; set; }

        [XmlAttribute]
        public string ConfigFile { get; set; }
    }
}
