/*
 * One named value of a parameter. Name must match an XML name of ParameterSetName.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.NGCtrl
{
    public class ParameterSet
    {
        [XmlAttribute]
        public ParameterSetName Name { get; set; }

        [XmlAttribute]
        public double Value { get; set; }
    }
}
