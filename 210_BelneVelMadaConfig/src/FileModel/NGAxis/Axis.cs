/*
 * Root element Axis in no namespace. It holds the version, machine name, axis data, inversion
 * flags and delays, plus any number of ToolMotor elements repeated without a wrapper.
 */
using Version = BelneVel.MadaConfig.FileHelper.Version;
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.NGAxis
{
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class Axis
    {
        public Version Version { get; set; }

        public machineType Machine { get; set; }

        public AxisData AxisData { get; set; }

        public AxisInversion Inversion { get; set; }

        public AxisDelay Delay { get; set; }

        [XmlElement("ToolMotor")]
        public AxisToolMotor[] ToolMotor { get; set; }
    }
}
