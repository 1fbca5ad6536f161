namespace BelneVel.MadaConfiguration.Parsing.SimuAxis
{
    using System.IO;
    using System.Xml.Linq;

    using Interfaces;

    /// <summary>
    /// Represents the SimulationAxis file.
    /// </summary>
    public class SimuAxisFile : XmlMadaFile
    {
        /// <summary>
        /// The current element.
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// The version element (XML).
        /// </summary>
        private readonly VersionElement version;

        /// <summary>
        /// The axis configuration element.
        /// </summary>
        private AxisData axisdata;

        /// <summary>
        /// The machine data element.
        /// </summary>
        private Machine machine;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimuAxisFile"/> class.
        /// </summary>
        /// <param name="path">The file path.</param>
        /// <param name="loader">The mada file loader.</param>
        public SimuAxisFile(string path, IMadaFileLoader loader) : base(path, loader)
        {
            this.element = this.Document.Root;
            // This only clears the private field. The base Version property used by CreateDocument
            // is a separate member.
            this.version = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimuAxisFile"/> class.
        /// </summary>
        /// <param name="path">The file path.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="loader">The mada file loader.</param>
        public SimuAxisFile(string path, Stream stream, IMadaFileLoader loader) : base(path, stream, loader)
        {
            this.element = this.Document.Root;
        }

        /// <summary>
        /// Gets the AxisData element.
        /// </summary>
        public AxisData AxisData
        {
            get
            {
                if (this.axisdata == null)
                {
                    var axisData = this.element.Element("AxisData");
                    // A missing AxisData element throws ArgumentNullException in the AxisData
                    // constructor.
                    this.axisdata = new AxisData(axisData);
                }

                return this.axisdata;
            }
        }

        /// <summary>
        /// Gets the Machine element.
        /// </summary>
        public Machine Machine
        {
            get
            {
                if (this.machine == null)
                {
                    var machineData = this.element.Element("Machine");
                    // The Machine element is read lazily and cached after first access.
                    this.machine = new Machine(machineData);
                }

                return this.machine;
            }
        }

        /// <summary>
        /// Creates the document.
        /// </summary>
        /// <returns>The document.</returns>
        public override XDocument CreateDocument()
        {
            // Version, Machine and AxisData are read before the old children are removed, or they
            // would be looked up after removal and get null.
            var versionElement = this.Version;
            var machine = this.Machine;
            var axisData = this.AxisData;
            this.Document.Root.Elements().Remove();
            // Children are written in a fixed order: Version, Machine, then AxisData.
            this.Document.Root.Add(versionElement.ToXElement());
            this.Document.Root.Add(machine.ToXElement());
            this.Document.Root.Add(axisData.ToXElement());

            return this.Document;
        }
    }
}
