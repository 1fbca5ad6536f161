/*
 * Names the machine through its Name attribute for the NGAxis Axis root.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.NGAxis
{
    public class machineType
    {
        [XmlAttribute]
        public string Name { get; set; }
    }
}
