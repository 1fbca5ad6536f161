/*
 * Holds the controller ID as an unsigned 32-bit attribute; negative text fails on read.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.NGCtrl
{
    public class CtrlParamController
    {
        [XmlAttribute]
        public uint ID { get; set; }
    }
}
