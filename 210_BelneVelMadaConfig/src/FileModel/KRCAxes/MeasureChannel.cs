/*
 * One measuring channel, identified only by its ID string attribute.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.KRCAxes
{
    public class MeasureChannel
    {
        [XmlAttribute]
        public string ID { get; set; }
    }
}
