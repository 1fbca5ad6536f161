/*
 * Root DriveTech in no namespace. AxisConfig wraps Axis elements and SensorConfig wraps Channel
 * elements.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.NextGenDriveTech
{
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class DriveTech
    {
        [XmlArrayItem("Axis")]
        public Axis[] AxisConfig { get; set; }

        [XmlArrayItem("Channel")]
        public SensorChannel[] SensorConfig { get; set; }
    }
}
