using System.IO;
using System.Xml.Linq;

using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Parsing
{
    /// <summary>
    /// Sensor machine-data file with encoder data and a simulation switch.
    /// </summary>
    public class NGSensorFile : XmlMadaFile 
    {
        private readonly XElement element;
        private EncoderData encoderdata;
        private bool sensorSimulation;

        public NGSensorFile(string path, IMadaFileLoader loader)
            : base(path, loader)
        {
            element = Document.Root;
        }

        public NGSensorFile(string path, Stream stream, IMadaFileLoader loader) 
            : base(path, stream, loader)
        {
            element = Document.Root;
        }

        /// <summary>
        /// This Constructor is used to create a new SensorFile with the given VersionElement
        /// </summary>
        /// <param name="filePath">Path to the file which is to be crated</param>
        internal NGSensorFile(VersionElement version, string filePath)
        {
            // Root element named Sensor, checked against NGSensor.xsd; starts with an empty
            // EncoderData element.
            element = CreateRootElement("Sensor", filePath, "NGSensor.xsd");
            encoderdata = new EncoderData(new XElement("EncoderData"));
            Version = version;
        }

        internal NGSensorFile(string xmlContent)
            : this(XElement.Parse(xmlContent))
        {
        }

        /// <summary>
        /// Wraps an existing element into a new document; no file path or loader is set.
        /// </summary>
        private NGSensorFile(XElement element)
        {
            Document = new XDocument(element);
            this.element = Document.Root;
        }

        public EncoderData EncoderData
        {
            get
            {
                if (encoderdata == null)
                {
                    var element = this.element.Element("EncoderData");
                    encoderdata = new EncoderData(element);
                }

                return encoderdata;
            }
        }

        /// <summary>
        /// When the file has no SensorSimulation element the value lives only in the field, so
        /// CreateDocument can still write it later.
        /// </summary>
        public bool SensorSimulation
        {
            get
            {
                var element = this.element.Element("SensorSimulation");

                if (element == null) return sensorSimulation;

                // Anything other than On, ignoring case, reads as false.
                return string.Equals(element.Value, "On",
                    System.StringComparison.CurrentCultureIgnoreCase);
            }
            set
            {
                var element = this.element.Element("SensorSimulation");

                if(element == null)
                {
                    sensorSimulation = value;
                    return;
                }

                element.Value = (value) ? "On" : "Off";
            }
        }

        /// <summary>
        /// Builds a new root with the same name and attributes and appends version,
        /// SensorSimulation and encoder data to it. The document is replaced only at the end,
        /// since Version is read from it.
        /// </summary>
        public override XDocument CreateDocument()
        {
            var root = new XElement(element.Name, element.Attributes());
            
            root.Add(Version.ToXElement());

            root.Add(new XElement("SensorSimulation") { Value = (SensorSimulation) ? "On" : "Off" });

            root.Add(EncoderData.ToXElement());

            Document = new XDocument(root);
            return Document;
        }

    }
}
