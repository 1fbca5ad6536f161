/*
 * One channel entry of SimuAxes, identified by its ID string.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.SimuAxes
{
    public class Channel
    {
        [XmlAttribute]
        public string ID { get; set; }
    }
}
