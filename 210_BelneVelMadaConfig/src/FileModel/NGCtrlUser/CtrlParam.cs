/*
 * Root CtrlParam for NGCtrlUser. It reuses the NGCtrl parameter types but carries only a version
 * and the two parameter lists, with no machine or controller data.
 */
using BelneVel.MadaConfig.FileModel.NGCtrl;
using Version = BelneVel.MadaConfig.FileHelper.Version;
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.NGCtrlUser
{
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class CtrlParam
    {
        public Version Version { get; set; }

        [XmlElement("GlobalParameter")]
        public GlobalParameterType[] GlobalParameter { get; set; }

        [XmlElement("Parameter")]
        public ParameterType[] Parameter { get; set; }
    }
}
