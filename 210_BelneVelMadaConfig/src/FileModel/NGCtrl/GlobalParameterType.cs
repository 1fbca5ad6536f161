/*
 * One global parameter. Type, Value, MinValue and MaxValue stay strings, so their text passes
 * through unparsed. Index is unsigned, and EvalBoundary must match its enum's XML names. Used by
 * both CtrlParam roots.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.NGCtrl
{
    public class GlobalParameterType
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Type { get; set; }

        [XmlAttribute]
        public uint Index { get; set; }

        [XmlAttribute]
        public string Value { get; set; }

        [XmlAttribute]
        public string MinValue { get; set; }

        [XmlAttribute]
        public string MaxValue { get; set; }

        [XmlAttribute]
        public EvalBoundaryType EvalBoundary { get; set; }

        [XmlAttribute]
        public string Access { get; set; }
    }
}
