/*
 * One sensor entry, identified by its ID string attribute.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.KRCAxes
{
    public class Sensor
    {
        [XmlAttribute]
        public string ID { get; set; }
    }
}
