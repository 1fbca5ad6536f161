/*
 * Root SimuAxes in no namespace. It holds a Version, an Axes element wrapping Axis entries and a
 * FastMeasuring element wrapping Channel entries.
 */
using Version = BelneVel.MadaConfig.FileHelper.Version;
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.SimuAxes
{
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class SimuAxes
    {
        public Version Version { get; set; }

        [XmlArrayItem("Axis")]
        public Axis[] Axes { get; set; }

        [XmlArrayItem("Channel")]
        public Channel[] FastMeasuring { get; set; }
    }
}
