/*
 * Holds any number of ParameterSet elements directly, without a wrapper.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.SimuAxis
{
    public class ControlData
    {
        [XmlElement("ParameterSet")]
        public ParameterSet[] ParameterSet { get; set; }
    }
}
