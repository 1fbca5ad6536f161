/*
 * Root element CFCore in no namespace. AxisConfiguration wraps repeated Axis entries.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.CFCore
{
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class CFCore
    {
        [XmlArrayItem("Axis")]
        public tAxisConfigurationAxis[] AxisConfiguration { get; set; }
    }
}
