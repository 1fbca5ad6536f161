/*
 * Gives typed access to the sections under the root of the XML document held by the XmlMadaFile
 * base: AxisConfig, CommonConfig, FastMeasuring, SensorConfig and SupplyConfig. On first use, each
 * property finds the first child of the root with its section name and wraps it. The wrapper is
 * then kept for later calls, so every caller shares one instance per section.
 */
using System.Xml.Linq;
using Landalia.MachineConfig.Io;

namespace Landalia.MachineConfig.Files.NextGenDriveTech
{
    /// <summary>
    /// XmlFile class for the drive technology configuration.
    /// </summary>
    /// <seealso cref="Landalia.MachineConfig.Files.XmlMadaFile" />
    internal class NextGenDriveTechFile : XmlMadaFile
    {
        /// <summary>
        /// Each of these fields stays null until its property is first read.
        /// </summary>
        private AxisConfig axisConfig;
        private CommonConfig commonconfig;
        private FastMeasuring fastmeasuring;
        private SensorConfig sensorconfig;
        private SupplyConfig supplyconfig;

        /// <summary>
        /// Initializes a new instance of the <see cref="NextGenDriveTechFile"/> class.
        /// </summary>
        /// <param name="fileInfo">The file information.</param>
        public NextGenDriveTechFile(IFileInfo fileInfo) : base(fileInfo)
        {
        }

        /// <summary>
        /// AxisConfig
        /// </summary>
        public AxisConfig AxisConfig
        {
            get
            {
                if (axisConfig == null)
                {
                    // The name has no namespace, so only an unqualified AxisConfig child matches.
                    // If that child is missing, null is passed, the constructor throws
                    // ArgumentNullException and the field stays null, so the next read throws
                    // again. The same holds for the CommonConfig and FastMeasuring lookups.
                    XElement element = Element.Element("AxisConfig");
                    axisConfig = new AxisConfig(element);
                }
                return axisConfig;
            }
        }

        /// <summary>
        /// Common Config
        /// </summary>
        public CommonConfig CommonConfig
        {
            get
            {
                if (commonconfig == null)
                {
                    XElement element = Element.Element("CommonConfig");
                    commonconfig = new CommonConfig(element);
                }
                return commonconfig;
            }
        }

        /// <summary>
        /// FastMeasuring
        /// </summary>
        public FastMeasuring FastMeasuring
        {
            get
            {
                if (fastmeasuring == null)
                {
                    XElement element = Element.Element("FastMeasuring");
                    fastmeasuring = new FastMeasuring(element);
                }
                return fastmeasuring;
            }
        }

        /// <summary>
        /// SensorConfig
        /// </summary>
        public SensorConfig SensorConfig
        {
            get
            {
                if (sensorconfig == null)
                {
                    XElement element = Element.Element("SensorConfig");
                    sensorconfig = new SensorConfig(element);
                }
                return sensorconfig;
            }
        }

        /// <summary>
        /// Supply Config
        /// </summary>
        public SupplyConfig SupplyConfig
        {
            get
            {
                if (supplyconfig == null)
                {
                    XElement element = Element.Element("SupplyConfig");
                    supplyconfig = new SupplyConfig(element);
                }
                return supplyconfig;
            }
        }

        /// <summary>
        /// Every section lookup goes through this root. A document with no root makes this null,
        /// and the lookups then throw NullReferenceException.
        /// </summary>
        private XElement Element => Document.Root;
    }
}
