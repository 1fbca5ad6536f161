/*
 * Root element CtrlParam in no namespace. It holds the version, machine, controller id and default
 * controller values. These are followed by any number of GlobalParameter elements and then
 * Parameter elements, each repeated without a wrapper.
 */
using Version = BelneVel.MadaConfig.FileHelper.Version;
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.NGCtrl
{
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class CtrlParam
    {
        public Version Version { get; set; }

        public machineType Machine { get; set; }

        public CtrlParamController Controller { get; set; }

        public DefaultControllerType DefaultController { get; set; }

        [XmlElement("GlobalParameter")]
        public GlobalParameterType[] GlobalParameter { get; set; }

        [XmlElement("Parameter")]
        public ParameterType[] Parameter { get; set; }
    }
}
