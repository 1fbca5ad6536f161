/*
 * Axis child for a stand-alone axis, identified by its Name attribute.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.KRCAxes
{
    public class StandAlone
    {
        [XmlAttribute]
        public string Name { get; set; }
    }
}
