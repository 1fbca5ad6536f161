namespace BelneVel.MadaConfiguration.Parsing
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;
    using CoreUtil.ExtensionMethods;
    using Interfaces;
    using JetBrains.Annotations;
    using Landalia.MachineConfig.Files.SupplyFile;

    /// <summary>
    /// Represents the supply file.
    /// </summary>
    public class SupplyFile : XmlMadaFile, ISupplyFile
    {
        /// <summary>
        /// The settings for determining the supply servo file name.
        /// </summary>
        internal static readonly IList<SupplyServoFileNameMapping> SpecialFileNames =
            new List<SupplyServoFileNameMapping>
            {
                new SupplyServoFileNameMapping
                {
                    // Each entry is matched on type, voltage, ballast resistor and clocking
                    // voltage, and the first match wins. Two entries can share input names, as 50,
                    // 1600 and 3200 all read KPP_230V_9.xml but write different output names.
                    SupplyType = "KPP",
                    Voltage = 230,
                    BallastResistor = 50,
                    SupplyInputName = "KPP_230V_9.xml",
                    SupplyOutputName = "KPP_230V_0050.xml",
                    ServoInputName = "S_KPP_230V_9.xml",
                    ServoOutputName = "S_KPP_230V_0050.xml",
                    ClockingVoltage = string.Empty
                },

                new SupplyServoFileNameMapping
                {
                    SupplyType = "KPP",
                    Voltage = 230,
                    BallastResistor = 50,
                    SupplyInputName = "KPP_230V_9_KR3.xml",
                    SupplyOutputName = "KPP_230V_0050_KR3.xml",
                    ServoInputName = "S_KPP_230V_9_KR3.xml",
                    ServoOutputName = "S_KPP_230V_0050_KR3.xml",
                    ClockingVoltage = "KR3"
                },

                new SupplyServoFileNameMapping
                {
                    SupplyType = "KPP",
                    Voltage = 230,
                    BallastResistor = 1600,
                    SupplyInputName = "KPP_230V_9.xml",
                    SupplyOutputName = "KPP_230V_16.xml",
                    ServoInputName = "S_KPP_230V_9.xml",
                    ServoOutputName = "S_KPP_230V_16.xml",
                    ClockingVoltage = string.Empty
                },

                new SupplyServoFileNameMapping
                {
                    SupplyType = "KPP",
                    Voltage = 230,
                    BallastResistor = 3200,
                    SupplyInputName = "KPP_230V_9.xml",
                    SupplyOutputName = "KPP_230V_32.xml",
                    ServoInputName = "S_KPP_230V_9.xml",
                    ServoOutputName = "S_KPP_230V_32.xml",
                    ClockingVoltage = string.Empty
                },

                new SupplyServoFileNameMapping
                {
                    SupplyType = "KPP",
                    Voltage = 230,
                    BallastResistor = 150,
                    SupplyInputName = "KPP_230V_15.xml",
                    SupplyOutputName = "KPP_230V_15.xml",
                    ServoInputName = "S_KPP_230V_15.xml",
                    ServoOutputName = "S_KPP_230V_15.xml",
                    ClockingVoltage = string.Empty
                },

                new SupplyServoFileNameMapping
                {
                    SupplyType = "KPP",
                    Voltage = 244,
                    BallastResistor = 150,
                    SupplyInputName = "KPP_244V_15.xml",
                    SupplyOutputName = "KPP_244V_15.xml",
                    ServoInputName = "S_KPP_244V_15.xml",
                    ServoOutputName = "S_KPP_244V_15.xml",
                    ClockingVoltage = string.Empty
                },

                new SupplyServoFileNameMapping
                {
                    SupplyType = "KPP_sr400",
                    Voltage = 230,
                    BallastResistor = 150,
                    SupplyInputName = "KPP_sr400-230V_15.xml",
                    SupplyOutputName = "KPP_sr400-230V_15.xml",
                    ServoInputName = "S_KPP_sr400-230V_15.xml",
                    ServoOutputName = "S_KPP_sr400-230V_15.xml",
                    ClockingVoltage = string.Empty
                },

                new SupplyServoFileNameMapping
                {
                    SupplyType = "KPP_sr400",
                    Voltage = 244,
                    BallastResistor = 150,
                    SupplyInputName = "KPP_sr400-244V_15.xml",
                    SupplyOutputName = "KPP_sr400-244V_15.xml",
                    ServoInputName = "S_KPP_sr400-244V_15.xml",
                    ServoOutputName = "S_KPP_sr400-244V_15.xml",
                    ClockingVoltage = string.Empty
                },

                new SupplyServoFileNameMapping
                {
                    SupplyType = "KPP",
                    Voltage = 400,
                    BallastResistor = 1600,
                    SupplyInputName = "KPP_600_20.xml",
                    SupplyOutputName = "KPP_400V_16.xml",
                    ServoInputName = "Servo_KPP_600_20.xml",
                    ServoOutputName = "S_KPP_400V_16.xml",
                    ClockingVoltage = string.Empty
                }
            };

        /// <summary>
        /// The current element.
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// The configuration element.
        /// </summary>
        private Config config;

        /// <summary>
        /// The current.
        /// </summary>
        private Current current;

        /// <summary>
        /// Initializes a new instance of the <see cref="SupplyFile"/> class.
        /// </summary>
        /// <param name="path">
        /// The file path.
        /// </param>
        /// <param name="loader">
        /// The file loader.
        /// </param>
        public SupplyFile(string path, IMadaFileLoader loader) : base(path, loader)
        {
            // Root must be read before Initialize and LoadChildren, because the Config getter used
            // by LoadChildren lazily reads the "Config" child of this element.
            this.element = this.Document.Root;

            // Type, voltage and ballast power come from the file name, not from the XML content.
            this.Initialize();
            // Registers the servo file named in Config with the loader, so a file without a Config
            // element reaches Config with a null element.
            this.LoadChildren();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SupplyFile"/> class.
        /// </summary>
        /// <param name="path">
        /// The file path.
        /// </param>
        /// <param name="stream">
        /// The file stream.
        /// </param>
        /// <param name="loader">
        /// The file loader.
        /// </param>
        public SupplyFile(string path, Stream stream, IMadaFileLoader loader) : base(path, stream, loader)
        {
            this.element = this.Document.Root;

            this.Initialize();
            this.LoadChildren();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SupplyFile"/> class.
        /// </summary>
        /// <param name="version">
        /// The version.
        /// </param>
        /// <param name="rootDirectory">
        /// The root directory.
        /// </param>
        /// <param name="supplyType">
        /// The supply type.
        /// </param>
        /// <param name="supplyVoltage">
        /// The supply voltage.
        /// </param>
        /// <param name="ballastResistorPackPower">
        /// The ballast resistor pack power.
        /// </param>
        /// <param name="clockingVoltage">
        /// The clocking Voltage.
        /// </param>
        /// <param name="supplyServoFileName">
        /// Name of the supply servo file.
        /// </param>
        public SupplyFile(
            VersionElement version,
            string rootDirectory,
            string supplyType,
            int supplyVoltage,
            int ballastResistorPackPower,
            string clockingVoltage,
            string supplyServoFileName)
        {
            // Version is set before the document exists, because the base Version getter would
            // otherwise search a null Document.
            this.Version = version;
            this.Type = supplyType;
            this.PrimaryVoltage = supplyVoltage;
            this.ClockingVoltage = clockingVoltage;
            this.BallastPower = ballastResistorPackPower;

            this.current = new Current();
            // Current and Config are created here, so the lazy getters never fall back to the null
            // element field in this constructor.
            this.config = new Config(supplyServoFileName);

            // The output file name is derived from the properties set above, so they must be
            // assigned first.
            var relativeFilePath = System.IO.Path.Combine(rootDirectory, this.GetSupplyFileName());
            // The path decides how many "../" steps the schema location gets, as
            // GetRelativeSchemaPath counts segments after "Config:".
            var document = this.CreateRootElement("Supply", relativeFilePath, "Supply.xsd");
            this.Document = new XDocument(document);
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="SupplyFile"/> class from being created.
        /// </summary>
        /// <param name="xmlContent">Xml content of the supply. Must not be <c>null</c>.</param>
        private SupplyFile([NotNull] XElement xmlContent)
        {
            if (xmlContent == null)
            {
                throw new ArgumentNullException(nameof(xmlContent));
            }

            var xmlDocument = new XDocument(xmlContent);
            // A fixed directory path is used here because no real file path is known when building
            // from parsed content.
            var document = this.CreateRootElement("Supply", @"Config:\User\Common\Supply\", "Supply.xsd");
            this.Document = new XDocument(document);

            // Only nodes after the wrapping XDocument's root would be copied, and a document
            // holding a single root has none, so the content itself is kept through the object
            // initializer in Read.
            xmlDocument.ElementsAfterSelf().ForEach(e => this.Document.Add(e));
        }

        /// <summary>
        /// Gets the ballast power.
        /// </summary>
        public int BallastPower { get; private set; }

        /// <summary>
        /// Gets the primary voltage.
        /// </summary>
        public int PrimaryVoltage { get; private set; }

        /// <summary>
        /// Gets the supply type.
        /// </summary>
        public string Type { get; private set; }

        /// <summary>
        /// Gets the clocking voltage.
        /// </summary>
        public string ClockingVoltage { get; }

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        public Config Config
        {
            get
            {
                // Cached after the first read, so later changes to the XML element are not picked
                // up by a new Config.
                if (this.config == null)
                {
                    var configElement = this.element.Element("Config");
                    this.config = new Config(configElement);
                }

                return this.config;
            }

            // Setting a value replaces the cache, and Read uses this to install a parsed Config,
            // since its element field is never set.
            internal set { this.config = value; }
        }

        /// <summary>
        /// Gets the current.
        /// </summary>
        public Current Current
        {
            get
            {
                // Cached on first access like Config, and it needs a non-null element unless the
                // value was set beforehand.
                if (this.current == null)
                {
                    var currentElement = this.element.Element("Current");
                    this.current = new Current(currentElement);
                }

                return this.current;
            }

            internal set { this.current = value; }
        }

        /// <summary>
        /// Gets the energy data.
        /// </summary>
        public EnergyData EnergyData { get; internal set; }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        public PropertiesElement Properties { get; internal set; }

        /// <summary>
        /// Gets the supply servo file.
        /// </summary>
        public SupplyServoFile SupplyServoFile { get; set; }

        /// <summary>
        /// Gets the supply file name. The type, voltage, ballast resistor and clocking voltage is needed
        /// for determining the name.
        /// </summary>
        /// <param name="type">The supply type.</param>
        /// <param name="voltage">The voltage.</param>
        /// <param name="ballastResistor">The ballast resistor.</param>
        /// <param name="clockingVoltage">The clocking voltage.</param>
        /// <returns>
        /// The supply file name.
        /// </returns>
        public static string GetSupplyFileNameForInput(string type, int voltage, int ballastResistor, string clockingVoltage)
        {
            //// Some supply-files have a special name.

            // First, try to find the correct supply file name.
            var specialFileEntry =
                SpecialFileNames.FirstOrDefault(m => m.Equals(type, voltage, ballastResistor, clockingVoltage));

            // Special entries take precedence over the generated patterns below.
            if (specialFileEntry != null)
            {
                return specialFileEntry.SupplyInputName;
            }

            // Second, determine the file name for supplies with a clocking voltage.
            if (!string.IsNullOrEmpty(clockingVoltage))
            {
                // "KPP_sr400" joins type and voltage with a hyphen instead of an underscore, as in
                // "KPP_sr400-230V_..._KR3.xml".
                if (type == "KPP_sr400")
                {
                    return $"{type}-{voltage}V_{SupplyServoFile.GetFileNameForBallastResistor(ballastResistor)}_{clockingVoltage}.xml";
                }

                return $"{type}_{voltage}V_{SupplyServoFile.GetFileNameForBallastResistor(ballastResistor)}_{clockingVoltage}.xml";
            }

            // At last, determine the file name for remaining supply types.
            if (type == "KPP_sr400")
            {
                return $"{type}-{voltage}V_{SupplyServoFile.GetFileNameForBallastResistor(ballastResistor)}.xml";
            }

            // The input name keeps the full type, while the output name strips the "-2" or "-4"
            // suffix through GetSupplyType.
            return $"{type}_{voltage}V_{SupplyServoFile.GetFileNameForBallastResistor(ballastResistor)}.xml";
        }

        /// <summary>
        /// Gets the supply file name. The type, voltage, ballast resistor and clocking voltage is needed
        /// for determining the name.
        /// </summary>
        /// <param name="type">The supply type.</param>
        /// <param name="voltage">The voltage.</param>
        /// <param name="ballastResistor">The ballast resistor.</param>
        /// <param name="clockingVoltage">The clocking voltage.</param>
        /// <returns>
        /// The supply file name.
        /// </returns>
        public static string GetSupplyFileNameForOutput(string type, int voltage, int ballastResistor, string clockingVoltage)
        {
            //// Some supply-files have a special name.

            // First, try to find the correct supply file name.
            var specialFileEntry =
                SpecialFileNames.FirstOrDefault(m => m.Equals(type, voltage, ballastResistor, clockingVoltage));

            if (specialFileEntry != null)
            {
                // Special output names can differ from input names, for example KPP at 400 V with
                // 1600 reads KPP_600_20.xml but writes KPP_400V_16.xml.
                return specialFileEntry.SupplyOutputName;
            }

            // Second, determine the file name for supplies with a clocking voltage.
            if (!string.IsNullOrEmpty(clockingVoltage))
            {
                if (type == "KPP_sr400")
                {
                    return $"{type}-{voltage}V_{SupplyServoFile.GetFileNameForBallastResistor(ballastResistor)}_{clockingVoltage}.xml";
                }

                return $"{type}_{voltage}V_{SupplyServoFile.GetFileNameForBallastResistor(ballastResistor)}_{clockingVoltage}.xml";
            }

            // At last, determine the file name for remaining supply types.
            if (type == "KPP_sr400")
            {
                return $"{type}-{voltage}V_{SupplyServoFile.GetFileNameForBallastResistor(ballastResistor)}.xml";
            }

            // Only this last branch strips the voltage class, so a clocking voltage or the
            // "KPP_sr400" type keeps the type as it was given.
            return $"{GetSupplyType(type)}_{voltage}V_{SupplyServoFile.GetFileNameForBallastResistor(ballastResistor)}.xml";
        }

        /// <summary>
        /// Gets the supply type without an additional voltage class, so that the voltage is not
        /// added twice at the file name.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>The type, without additional voltage class.</returns>
        private static string GetSupplyType(string type)
        {
            // Matching ignores case, so "ksp300-4" also maps to "KSP300". Any other type is
            // returned unchanged.
            if (type.Equals("KSP300-4", StringComparison.InvariantCultureIgnoreCase))
            {
                return "KSP300";
            }
            else if (type.Equals("KPP300-4", StringComparison.InvariantCultureIgnoreCase))
            {
                return "KPP300";
            }
            else if (type.Equals("KSP300-2", StringComparison.InvariantCultureIgnoreCase))
            {
                return "KSP300";
            }
            else if (type.Equals("KPP300-2", StringComparison.InvariantCultureIgnoreCase))
            {
                return "KPP300";
            }

            return type;
        }

        /// <summary>
        /// Gets the supply name. The type, voltage, ballast resistor and clocking voltage is needed
        /// for determining the name.
        /// </summary>
        /// <param name="type">The supply type.</param>
        /// <param name="voltage">The voltage.</param>
        /// <param name="ballastResistor">The ballast resistor.</param>
        /// <param name="clockingVoltage">The clocking voltage.</param>
        /// <returns>
        /// The supply file name without extension.
        /// </returns>
        public static string GetSupplyNameForOutput(string type, int voltage, int ballastResistor, string clockingVoltage)
        {
            // Same name as the output file without ".xml", for example "KPP_400V_16".
            return System.IO.Path.GetFileNameWithoutExtension(GetSupplyFileNameForOutput(type, voltage, ballastResistor, clockingVoltage));
        }

        /// <summary>
        /// Creates the XML document.
        /// </summary>
        /// <returns>The document.</returns>
        public override XDocument CreateDocument()
        {
            // All existing children are removed and rebuilt from the objects in a fixed order:
            // Version, Current, Config, then optional Properties and EnergyData.
            if (this.Document.Root != null)
            {
                // Version and Current are read before the children are removed, because their
                // getters look them up in the document.
                var versionElement = this.Version;
                var currentElement = this.Current;
                this.Document.Root.Elements().Remove();
                this.Document.Root.Add(versionElement.ToXElement());
                this.Document.Root.Add(currentElement.ToXElement());
                this.Document.Root.Add(this.Config.ToXElement());

                if (this.Properties != null)
                {
                    this.Document.Root.Add(this.Properties.ToXElement());
                }

                if (this.EnergyData != null)
                {
                    var krcVersion85 = new Version(8, 5);

                    var hasEnergyData =
                        (this.KrcVersion.Major >= 8 && this.KrcVersion.Minor >= 3 &&
                        (this.KrcVersion.Build > 0 || this.KrcVersion.Revision >= 20)) ||
                         this.KrcVersion >= krcVersion85;

                    if (hasEnergyData)
                    {
                        this.Document.Root.Add(this.EnergyData.ToXElement());
                    }
                }
            }

            return this.Document;
        }

        /// <summary>
        /// Gets the XML content string of the supply file.
        /// </summary>
        /// <returns>The Xml content a string.</returns>
        public string GetString()
        {
            // Each call rebuilds the document, so serialising also resets the root's children.
            return this.CreateDocument().ToString();
        }

        /// <summary>
        /// Gets the Xml content of the supply file as bytes array.
        /// </summary>
        /// <returns>The Xml content a byte array.</returns>
        public byte[] GetData()
        {
            // Only the root element is serialised, so header comments in front of the root are
            // dropped.
            return this.CreateDocument().Root.ToByteArray();
        }

        /// <summary>
        /// Reads the content of the supply file and generates a XML document.
        /// </summary>
        /// <param name="content">The XML content.</param>
        /// <param name="firmwareVersion">The firmware Version.</param>
        /// <param name="fileName">The filename without Extension</param>
        /// <returns>A Supply file.</returns>
        internal static SupplyFile Read(string content, Version firmwareVersion, string fileName)
        {
            var xDocument = XElement.Parse(content);
            return Read(xDocument, firmwareVersion, fileName);
        }

        /// <summary>
        /// Reads the content of the supply file and generates a XML document.
        /// </summary>
        /// <param name="content">The XML content.</param>
        /// <param name="firmwareVersion">The firmware Version.</param>
        /// <param name="fileName">The filename without Extension</param>
        /// <returns>A Supply file.</returns>
        internal static SupplyFile Read(Stream content, Version firmwareVersion, string fileName)
        {
            var xDocument = XElement.Load(content);
            return Read(xDocument, firmwareVersion, fileName);
        }

        /// <summary>
        /// Gets the name of the supply file.
        /// </summary>
        /// <returns>The name of the supply file.</returns>
        internal string GetSupplyFileName()
        {
            return GetSupplyFileNameForOutput(this.Type, this.PrimaryVoltage, this.BallastPower, this.ClockingVoltage);
        }

        /// <summary>
        /// Reads the Xml content and generates the Xml contents.
        /// </summary>
        /// <param name="content">The Xml Elements.</param>
        /// <param name="firmwareVersion">The firmware Version.</param>
        /// <param name="fileName">The filename without Extension</param>
        /// <returns>A Supply file.</returns>
        private static SupplyFile Read(XElement content, Version firmwareVersion, string fileName)
        {
            // Runs the private constructor, so a null content throws ArgumentNullException before
            // the initializer uses it.
            var supplyConfiguration = new SupplyFile(content)
            {
                FileName = fileName,
                KrcVersion = firmwareVersion,
                Config = new Config(content.Element("Config")),
                Current = new Current(content.Element("Current")),
                Version = new VersionElement(content.Element("Version")),
            };

            var energyData = content.Element("EnergyData");
            // EnergyData and Properties remain null when the elements are missing, and
            // CreateDocument then skips them.
            if (energyData != null)
            {
                supplyConfiguration.EnergyData = new EnergyData(energyData);
            }

            var properties = content.Element("Properties");
            if (properties != null)
            {
                supplyConfiguration.Properties = new PropertiesElement(properties);
            }

            return supplyConfiguration;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Every value is parsed from FileName, so a renamed file yields different type,
            // voltage and ballast values.
            this.BallastPower = SupplyFileNameParser.GetBallastResistorPackPower(this.FileName);
            this.Type = SupplyFileNameParser.GetSupplyType(this.FileName);
            this.PrimaryVoltage = SupplyFileNameParser.GetSupplyVoltage(this.FileName);
        }

        /// <summary>
        /// Loads the children.
        /// </summary>
        private void LoadChildren()
        {
            this.SupplyServoFile = this.Loader.AddFile<SupplyServoFile>(this.Config.ServoFile);
        }

        /// <summary>
        /// Gets the file header.
        /// </summary>
        /// <param name="xmlElement">The XML element.</param>
        /// <returns>The header comment lines.</returns>
        internal static IEnumerable<XComment> GetFileHeader(XElement xmlElement)
        {
            // Yields only the leading comments and stops at the first node that is not a comment,
            // so comments placed after the root content are ignored.
            var nodes = xmlElement.Nodes();
            foreach (var node in nodes)
            {
                var comment = node as XComment;
                if (comment != null)
                {
                    yield return comment;
                }
                else
                {
                    // A break here ends the iterator, so no later comment is returned even when
                    // one follows.
                    break;
                }
            }
        }
    }
}
