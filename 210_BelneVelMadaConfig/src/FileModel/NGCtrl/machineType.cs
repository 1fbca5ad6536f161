/*
 * Machine Name attribute for CtrlParam, kept as a separate type from the NGAxis machineType.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.NGCtrl
{
    public class machineType
    {
        [XmlAttribute]
        public string Name { get; set; }
    }
}
