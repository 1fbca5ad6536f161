using System.Linq;
using System.Xml.Linq;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files
{
    /// <summary>
    /// A sensor configuration file named by a sensor of the NextGenDriveTech sensor list: its encoder data and
    /// whether the sensor is simulated.
    /// </summary>
    public class NGSensorFile : XmlMadaFile
    {
        private EncoderData encoderData;

        public NGSensorFile(IFileInfo fileInfo) : base(fileInfo)
        {
        }

        /// <summary>
        /// The first EncoderData element of the file; null when the file has none.
        /// </summary>
        public EncoderData EncoderData
        {
            get
            {
                if (this.encoderData == null)
                {
                    var element = this.Document.Descendants("EncoderData").FirstOrDefault();
                    if (element != null)
                    {
                        this.encoderData = new EncoderData(element);
                    }
                }

                return this.encoderData;
            }
        }

        /// <summary>
        /// The SensorSimulation attribute of the root element; null when it is not given.
        /// </summary>
        public bool? SensorSimulation => this.Document.Root?.GetAttributeValueOrNull<bool>("SensorSimulation");
    }
}
