using System.Globalization;

namespace BelneVel.MadaConfiguration.Parsing.SimuSensor
{
    using System.IO;
    using System.Xml.Linq;
    using Interfaces;

    /// <summary>
    /// Represents the simulated sensor file.
    /// </summary>
    public class SimuSensorFile : XmlMadaFile
    {
        /// <summary>
        /// The current element.
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// The encoder data element.
        /// </summary>
        private EncoderData encoderdata;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimuSensorFile"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="loader">The file loader.</param>
        public SimuSensorFile(string path, IMadaFileLoader loader) : base(path, loader)
        {
            // Child readers rely on Root, and every value is read and written through this live
            // element.
            this.element = this.Document.Root;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimuSensorFile"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="loader">The file loader.</param>
        public SimuSensorFile(string path, Stream stream, IMadaFileLoader loader) : base(path, stream, loader)
        {
            this.element = this.Document.Root;
        }

        /// <summary>
        /// Gets the EncoderData element.
        /// </summary>
        public EncoderData EncoderData
        {
            get
            {
                if (this.encoderdata == null)
                {
                    // A missing EncoderData element makes the EncoderData constructor throw
                    // ArgumentNullException.
                    var encoderDataElement = this.element.Element("EncoderData");
                    this.encoderdata = new EncoderData(encoderDataElement);
                }

                return this.encoderdata;
            }
        }

        /// <summary>
        /// Gets the sensor velocity.
        /// </summary>
        public double SensorVelocity
        {
            get
            {
                // Invariant culture keeps '.' as the decimal separator whatever the machine
                // locale. A missing element throws NullReferenceException.
                return System.Convert.ToDouble(this.element.Element("SensorVelocity").Value, CultureInfo.InvariantCulture);
            }

            set
            {
                // The value is written in place, so CreateDocument returns the change without
                // rebuilding the document.
                this.element.Element("SensorVelocity").Value = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Creates the document.
        /// </summary>
        /// <returns>The document.</returns>
        public override XDocument CreateDocument()
        {
            // The loaded document is returned as is, because edits go straight into its elements.
            return this.Document;
        }
    }
}
