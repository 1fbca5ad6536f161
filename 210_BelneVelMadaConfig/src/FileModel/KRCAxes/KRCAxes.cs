/*
 * Root element KRCAxes in no namespace. It holds a Version element and wrapped lists of Axis,
 * MeasureChannel and Sensor entries.
 */
using Version = BelneVel.MadaConfig.FileHelper.Version;
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.KRCAxes
{
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class KRCAxes
    {
        public Version Version { get; set; }

        [XmlArrayItem("Axis")]
        public Axis[] Axes { get; set; }

        [XmlArrayItem("MeasureChannel")]
        public MeasureChannel[] MeasureChannels { get; set; }

        [XmlArrayItem("Sensor")]
        public Sensor[] Sensors { get; set; }
    }
}
