/*
 * One filter entry with ID and ConfigFileName string attributes, the same shape as tController.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.CFCore
{
    public class tFilter
    {
        [XmlAttribute]
        public string ID { get; set; }

        [XmlAttribute]
        public string ConfigFileName { get; set; }
    }
}
