/*
 * A Controller child element, plus any number of PreFilter and PostFilter elements repeated
 * directly, without a wrapper.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.CFCore
{
    public class tControl
    {
        public tController Controller { get; set; }

        [XmlElement("PreFilter")]
        public tFilter[] PreFilter { get; set; }

        [XmlElement("PostFilter")]
        public tFilter[] PostFilter { get; set; }
    }
}
