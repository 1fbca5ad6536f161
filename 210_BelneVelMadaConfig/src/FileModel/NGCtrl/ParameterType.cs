/*
 * One parameter with numeric bounds, unlike GlobalParameterType, which keeps its bounds as text.
 * It can have any number of Set elements repeated directly under it.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.NGCtrl
{
    public class ParameterType
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public uint Index { get; set; }

        [XmlAttribute]
        public double MinValue { get; set; }

        [XmlAttribute]
        public double MaxValue { get; set; }

        [XmlAttribute]
        public EvalBoundaryType EvalBoundary { get; set; }

        [XmlAttribute]
        public string Access { get; set; }

        [XmlElement("Set")]
        public ParameterSet[] Set { get; set; }
    }
}
