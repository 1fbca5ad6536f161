/*
 * Axis child for a position tracker, identified by its Name attribute.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.KRCAxes
{
    public class PositionTracker
    {
        [XmlAttribute]
        public string Name { get; set; }
    }
}
