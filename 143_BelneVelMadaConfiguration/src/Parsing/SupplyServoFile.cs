/*
 * Represents a supply servo file as an XML document holding a Version element followed by
 * Parameter elements, plus descriptive values such as converter type, voltage, ballast resistor
 * pack power and clocking voltage. An instance can be loaded through the base loader, built fresh
 * from those values, or produced by the internal Read methods, which wrap XML content in a new
 * root and parse its version and parameters. The static name builders turn the descriptive values
 * into a file name, checking a table of special names first. CreateDocument rebuilds the root's
 * children from Version and Parameter before saving.
 */
using JetBrains.Annotations;
using Landalia.MachineConfig.Files.SupplyFile;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.MadaConfiguration.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class SupplyServoFile : XmlMadaFile
    {
        /// <summary>
        /// Filled lazily from the document's Parameter elements on first access, or set directly by
        /// Read. Once set, later changes to the XML are not reflected in it.
        /// </summary>
        private IList<ServoParameterElement> parameter;

        public SupplyServoFile(string path, IMadaFileLoader loader)
            : base(path, loader)
        {
            // Runs after the base constructor, so the derived values come from the FileName it set
            // rather than from the XML content.
            this.Initialize();
        }

        public SupplyServoFile(string path, Stream stream, IMadaFileLoader loader)
            : base(path, stream, loader)
        {
            this.Initialize();
        }

        public SupplyServoFile(VersionElement version, string rootDirectory, string supplyType, int supplyVoltage, int ballastResistorPackPower, string clockingVoltage)
        {
            this.Version = version;
            this.ConverterType = supplyType;
            this.Voltage = supplyVoltage;
            this.BallastResistorPackPower = ballastResistorPackPower;
            this.ClockingVoltage = clockingVoltage;

            // The path is the root directory combined with a name built from the values assigned
            // just above, so those assignments must come first.
            var filePath = System.IO.Path.Combine(rootDirectory, this.GetServoFileName());
            var rootElement = CreateRootElement("ServoFile", filePath, "Servofile.xsd");
            this.Document = new XDocument(rootElement);
        }

        private SupplyServoFile([NotNull] XElement xmlContent)
        {
            if (xmlContent == null)
            {
                throw new ArgumentNullException("xmlContent");
            }

            // Files read through this constructor always get the "Default" converter type,
            // whatever their name says.
            this.ConverterType = "Default";

            var content = new XDocument(xmlContent);
            var rootElement = CreateRootElement("ServoFile", @"Config:\User\Common\Servofile\", "Servofile.xsd");
            // Header content that SupplyFile finds in the source XML is copied into the new root;
            // with none, the root stays without it.
            var fileHeader = SupplyFile.GetFileHeader(xmlContent);
            if (fileHeader.Any())
            {
                rootElement.Add(fileHeader);
            }

            this.Document = new XDocument(rootElement);

            content.ElementsAfterSelf().ForEach(element => this.Document.Add(element));
        }

        /// <summary>
        /// Assigned only by the value-based constructor; with the other constructors it stays 0,
        /// and ClockingVoltage stays null.
        /// </summary>
        public int BallastResistorPackPower { get; }

        public string ClockingVoltage { get; }

        public string ConverterType { get; private set; }

        public string MotorId { get; private set; }

        public IList<ServoParameterElement> Parameter
        {
            get
            {
                // The first read caches a list built from the root's Parameter elements.
                // CreateDocument writes this list back, so edits to its items are saved.
                return this.parameter ?? (this.parameter = this.Document.Root.Elements("Parameter").Select(x => new ServoParameterElement(x)).ToList());
            }

            private set
            {
                this.parameter = value;
            }
        }

        public int ServoVersion { get; private set; }

        public string SpecialCaseKey { get; private set; }

        public int Voltage { get; private set; }

        public static string GetServoFileNameForInput(string type, int voltage, int ballastResistor, string clockingVoltage)
        {
            // An entry in SupplyFile.SpecialFileNames whose Equals accepts all four values
            // overrides the generated name.
            var specialFileName = SupplyFile.SpecialFileNames.FirstOrDefault((m) => m.Equals(type, voltage, ballastResistor, clockingVoltage));
            if (specialFileName != null)
            {
                return specialFileName.ServoInputName;
            }
            else if (!string.IsNullOrEmpty(clockingVoltage))
            {
                return type == "KPP_sr400" ?
                    string.Format(CultureInfo.InvariantCulture, "S_{0}-{1}V_{2}_{3}.xml", type, voltage, GetFileNameForBallastResistor(ballastResistor), clockingVoltage) :
                    string.Format(CultureInfo.InvariantCulture, "S_{0}_{1}V_{2}_{3}.xml", type, voltage, GetFileNameForBallastResistor(ballastResistor), clockingVoltage);
            }
            else
            {
                // Without a clocking voltage, type "KPP", voltage 600 and ballast resistor 50 give
                // "S_KPP_600V_9.xml". Only type "KPP_sr400" joins type and voltage with a hyphen,
                // so "KPP_sr400" with 400 and 1600 gives "S_KPP_sr400-400V_16.xml".
                return type == "KPP_sr400" ? string.Format(CultureInfo.InvariantCulture, "S_{0}-{1}V_{2}.xml", type, voltage, GetFileNameForBallastResistor(ballastResistor))
                    : string.Format(CultureInfo.InvariantCulture, "S_{0}_{1}V_{2}.xml", type, voltage, GetFileNameForBallastResistor(ballastResistor));
            }
        }

        /// <summary>
        /// Builds names exactly as GetServoFileNameForInput does, except that a special entry
        /// supplies its output name instead of its input name.
        /// </summary>
        public static string GetServoFileNameForOutput(string type, int voltage, int ballastResistor, string clockingVoltage)
        {
            var specialFileName = SupplyFile.SpecialFileNames.FirstOrDefault((m) => m.Equals(type, voltage, ballastResistor, clockingVoltage));
            if (specialFileName != null)
            {
                return specialFileName.ServoOutputName;
            }
            else if (!string.IsNullOrEmpty(clockingVoltage))
            {
                return type == "KPP_sr400" ? string.Format(CultureInfo.InvariantCulture, "S_{0}-{1}V_{2}_{3}.xml", type, voltage, GetFileNameForBallastResistor(ballastResistor), clockingVoltage) :
                    string.Format(CultureInfo.InvariantCulture, "S_{0}_{1}V_{2}_{3}.xml", type, voltage, GetFileNameForBallastResistor(ballastResistor), clockingVoltage);
            }
            else
            {
                return type == "KPP_sr400" ? string.Format(CultureInfo.InvariantCulture, "S_{0}-{1}V_{2}.xml", type, voltage, GetFileNameForBallastResistor(ballastResistor))
                    : string.Format(CultureInfo.InvariantCulture, "S_{0}_{1}V_{2}.xml", type, voltage, GetFileNameForBallastResistor(ballastResistor));
            }
        }

        public static string GetServoNameForOutput(string type, int voltage, int ballastResistor, string clockingVoltage)
        {
            // Returns the output file name without ".xml", e.g. "S_KPP_600V_9".
            return System.IO.Path.GetFileNameWithoutExtension(SupplyServoFile.GetServoFileNameForOutput(type, voltage, ballastResistor, clockingVoltage));
        }

        /// <summary>
        /// Replaces all root children with the current Version followed by every Parameter, so any
        /// other child elements of the root are dropped. When the document has no root, it is
        /// returned unchanged.
        /// </summary>
        public override XDocument CreateDocument()
        {
            var rootElement = this.Document.Root;
            if (rootElement != null)
            {
                rootElement.Elements().Remove();
                rootElement.Add(this.Version.ToXElement());
                foreach (var param in this.Parameter)
                {
                    rootElement.Add(param.ToXElement());
                }
            }

            return this.Document;
        }

        internal static string GetFileNameForBallastResistor(int ballastResistor)
        {
            // Non-positive values throw. 50 and 90 both map to a nine, written "9" and "09", 60
            // maps to "06" and 150 to "15".
            if (ballastResistor <= 0)
            {
                throw new ArgumentOutOfRangeException("ballastResistor", "Only positive numbers greater than zero are allowed");
            }

            if (ballastResistor == 50)
            {
                return @"9";
            }

            if (ballastResistor == 90)
            {
                return @"09";
            }

            if (ballastResistor == 60)
            {
                return @"06";
            }

            if (ballastResistor == 150)
            {
                return @"15";
            }

            // Every other value is divided by 100 with integer division, e.g. 1600 gives "16",
            // 3200 gives "32" and 250 gives "2".
            return (ballastResistor / 100).ToString();
        }

        internal static SupplyServoFile Read(string content, Version firmwareVersion, string fileName)
        {
            // Parses the whole string as a single element, so malformed XML throws from
            // XElement.Parse.
            return SupplyServoFile.Read(XElement.Parse(content), firmwareVersion, fileName);
        }

        internal static SupplyServoFile Read(Stream content, Version firmwareVersion, string fileName)
        {
            return SupplyServoFile.Read(XElement.Load(content), firmwareVersion, fileName);
        }

        internal string GetServoFileName()
        {
            return SupplyServoFile.GetServoFileNameForOutput(this.ConverterType, this.Voltage, this.BallastResistorPackPower, ClockingVoltage);
        }

        private static SupplyServoFile Read(XElement content, Version firmwareVersion, string fileName)
        {
            // Version comes from the source's Version child and Parameter from its Parameter
            // children, each wrapped in its own object. FileName and KrcVersion are taken from the
            // arguments.
            return new SupplyServoFile(content)
            {
                FileName = fileName,
                KrcVersion = firmwareVersion,
                Version = new VersionElement(content.Element("Version")),
                Parameter = content.Elements("Parameter")
                    .Select(element => new ServoParameterElement(element))
                    .ToList()
            };
        }

        private void Initialize()
        {
            this.ServoVersion = ServoFileNameParser.GetVersion(this.FileName);
            this.ConverterType = ServoFileNameParser.GetConverterType(this.FileName);
            this.MotorId = ServoFileNameParser.GetMotorId(this.FileName);
            this.Voltage = ServoFileNameParser.GetVoltage(this.FileName);
            this.SpecialCaseKey = ServoFileNameParser.GetSpecialCaseKey(this.FileName);
        }
    }
}
