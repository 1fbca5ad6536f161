/*
 * Keeps the instructions of one update job together with free-form key/value attributes and when
 * to start, and moves the whole set to and from XML and JSON files. The XML reader and writer
 * mirror each other: optional values are written only when set and read back as null, None or
 * DateTime.MinValue when missing. JSON goes through Json.NET with enums as names, using the
 * private attributed constructor on load.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BelneVel.Update.Core
{
    /// <summary>
    /// The instructions of an update job with its attributes and start settings. Stored as XML or
    /// JSON in the same shape as <see cref="ProvisioningPackageSet" />.
    /// </summary>
    public class UpdateInstructionSet : IUpdateInstructionSet
    {
        /// <summary>
        /// DateTime.MinValue means no scheduled time; SaveAsXml leaves the attribute out for it and
        /// LoadFromXml returns it when the attribute is missing.
        /// </summary>
        public UpdateInstructionSet(IReadOnlyList<IUpdateInstruction> instructions)
            : this(instructions, null, UpdateStartType.Automatic, DateTime.MinValue)
        {
        }

        public UpdateInstructionSet(IReadOnlyList<IUpdateInstruction> instructions, IDictionary<string, string> attributes)
            : this(instructions, attributes, UpdateStartType.Automatic, DateTime.MinValue)
        {
        }

        public UpdateInstructionSet(IReadOnlyList<IUpdateInstruction> instructions, UpdateStartType startType, DateTime scheduledStartTime)
            : this(instructions, null, startType, scheduledStartTime)
        {
        }

        public UpdateInstructionSet(IReadOnlyList<IUpdateInstruction> instructions, IDictionary<string, string> attributes,
            UpdateStartType startType, DateTime scheduledStartTime)
        {
            Instructions = instructions;
            Attributes = attributes;
            StartType = startType;
            ScheduledStartTime = scheduledStartTime;
        }

        /// <summary>
        /// Json.NET needs concrete instruction types to create, hence
        /// List&lt;UpdateInstruction&gt;; the cast makes the call pick the public constructor,
        /// since without it the call would resolve back to this one.
        /// </summary>
        [JsonConstructor]
        private UpdateInstructionSet(List<UpdateInstruction> instructions, IDictionary<string, string> attributes,
            UpdateStartType startType, DateTime scheduledStartTime)
            : this((IReadOnlyList<IUpdateInstruction>)instructions, attributes, startType, scheduledStartTime)
        {
        }

        public IReadOnlyList<IUpdateInstruction> Instructions { get; }

        public IDictionary<string, string> Attributes { get; }

        public UpdateStartType StartType { get; }

        public DateTime ScheduledStartTime { get; }

        public static IUpdateInstructionSet LoadFromXml(string filePath)
        {
            // FileShare.Read lets other readers keep the file open meanwhile; the stream is closed
            // once the set is built.
            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return LoadFromXml(stream);
            }
        }

        public static IUpdateInstructionSet LoadFromXml(Stream stream)
        {
            if (stream == null) throw new ArgumentNullException(nameof(stream));
            var root = XDocument.Load(stream).Root;
            // A document without a root element is rejected; malformed XML already fails inside
            // XDocument.Load.
            if (root == null) throw new InvalidDataException();

            var instructions = new List<IUpdateInstruction>();
            // A missing Instructions element gives an empty list, not null.
            foreach (var element in root.Element("Instructions")?.Elements("Instruction") ?? Enumerable.Empty<XElement>())
            {
                var packageElement = element.Element("Package");
                // Without a Package element the package is null, as for an uninstall; Version is
                // required, the other package attributes are optional, and ChecksumType falls back
                // to None.
                var package = packageElement == null
                    ? null
                    : new UpdatePackage(Required(packageElement, "Version"), (string)packageElement.Attribute("DownloadUrl"),
                        (string)packageElement.Attribute("PackageFormat"),
                        GetEnum(packageElement, "ChecksumType", ChecksumType.None), (string)packageElement.Attribute("Checksum"));
                // PackageName and PackageType are required; the other settings fall back to
                // install, keep existing data, stop executing and automatic restart.
                instructions.Add(new UpdateInstruction(Required(element, "PackageName"), Required(element, "PackageType"),
                    GetEnum(element, "DesiredAction", InstallationAction.Install), (string)element.Attribute("Condition"),
                    GetEnum(element, "UpgradeStrategy", UpgradeStrategy.KeepExistingData),
                    GetEnum(element, "ErrorBehaviour", ErrorBehaviour.StopExecuting),
                    GetEnum(element, "RestartBehaviour", RestartBehaviour.Automatic), package));
            }

            // No Attributes element gives null and an empty one gives an empty dictionary; a
            // repeated Key makes ToDictionary throw ArgumentException.
            var attributes = root.Element("Attributes")?.Elements("Attribute")
                .ToDictionary(a => Required(a, "Key"), a => Required(a, "Value"));
            var startTime = (string)root.Attribute("ScheduledStartTime");
            // RoundtripKind reads back the DateTimeKind kept by the "o" format that SaveAsXml
            // writes.
            return new UpdateInstructionSet(instructions, attributes, GetEnum(root, "StartType", UpdateStartType.Automatic),
                startTime == null ? DateTime.MinValue : DateTime.Parse(startTime, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind));
        }

        public static void SaveAsXml(IUpdateInstructionSet set, string filePath)
        {
            if (set == null) throw new ArgumentNullException(nameof(set));
            // Enums are written by name, which GetEnum parses back.
            var root = new XElement("UpdateInstructionSet", new XAttribute("StartType", set.StartType));
            if (set.ScheduledStartTime != DateTime.MinValue)
                root.Add(new XAttribute("ScheduledStartTime", set.ScheduledStartTime.ToString("o", CultureInfo.InvariantCulture)));

            var instructionsElement = new XElement("Instructions");
            root.Add(instructionsElement);
            // A null instruction list is written as an empty Instructions element.
            foreach (var instruction in set.Instructions ?? new IUpdateInstruction[0])
            {
                // XAttribute rejects null values, so PackageName and PackageType must be set or
                // this throws ArgumentNullException.
                var element = new XElement("Instruction",
                    new XAttribute("PackageName", instruction.PackageName),
                    new XAttribute("PackageType", instruction.PackageType),
                    new XAttribute("DesiredAction", instruction.DesiredAction),
                    new XAttribute("UpgradeStrategy", instruction.UpgradeStrategy),
                    new XAttribute("ErrorBehaviour", instruction.ErrorBehaviour),
                    new XAttribute("RestartBehaviour", instruction.RestartBehaviour));
                if (instruction.Condition != null) element.Add(new XAttribute("Condition", instruction.Condition));
                var package = instruction.Package;
                if (package != null)
                {
                    // Version is written unconditionally and must not be null; the loader requires
                    // it as well.
                    var packageElement = new XElement("Package", new XAttribute("Version", package.Version));
                    if (package.DownloadUrl != null) packageElement.Add(new XAttribute("DownloadUrl", package.DownloadUrl));
                    if (package.PackageFormat != null) packageElement.Add(new XAttribute("PackageFormat", package.PackageFormat));
                    // None is left out because the loader defaults a missing ChecksumType to None.
                    if (package.ChecksumType != ChecksumType.None) packageElement.Add(new XAttribute("ChecksumType", package.ChecksumType));
                    if (package.Checksum != null) packageElement.Add(new XAttribute("Checksum", package.Checksum));
                    element.Add(packageElement);
                }

                instructionsElement.Add(element);
            }

            // Null attributes write no element and so load back as null, while an empty dictionary
            // writes an empty element and loads back empty.
            if (set.Attributes != null)
            {
                root.Add(new XElement("Attributes", set.Attributes.Select(a =>
                    new XElement("Attribute", new XAttribute("Key", a.Key), new XAttribute("Value", a.Value)))));
            }

            // The file is overwritten rather than appended to, and Encoding.UTF8 writes a byte
            // order mark.
            using (var writer = new StreamWriter(filePath, false, Encoding.UTF8))
            {
                new XDocument(new XDeclaration("1.0", "UTF-8", "yes"), root).Save(writer);
            }
        }

        public static IUpdateInstructionSet LoadFromJson(string filePath)
        {
            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return LoadFromJson(stream);
            }
        }

        public static IUpdateInstructionSet LoadFromJson(Stream stream)
        {
            if (stream == null) throw new ArgumentNullException(nameof(stream));
            // A byte order mark selects the encoding when present; disposing the reader also
            // closes the caller's stream.
            using (var reader = new StreamReader(stream, Encoding.UTF8, true))
            {
                // StringEnumConverter reads enum names; Json.NET then calls the private
                // constructor, matching JSON properties to its parameters by name.
                return JsonConvert.DeserializeObject<UpdateInstructionSet>(reader.ReadToEnd(), new StringEnumConverter());
            }
        }

        public static void SaveAsJson(IUpdateInstructionSet set, string filePath)
        {
            if (set == null) throw new ArgumentNullException(nameof(set));
            // Null properties, such as an unset Condition or Attributes, are left out; on load
            // they come back as null constructor arguments.
            var settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
            settings.Converters.Add(new StringEnumConverter());
            // The output is indented, and an existing file is replaced.
            File.WriteAllText(filePath, JsonConvert.SerializeObject(set, Formatting.Indented, settings), Encoding.UTF8);
        }

        public void SaveAsXml(string filePath)
        {
            SaveAsXml(this, filePath);
        }

        public void SaveAsJson(string filePath)
        {
            SaveAsJson(this, filePath);
        }

        /// <summary>
        /// A present but empty attribute returns an empty string; only a missing one is an error.
        /// </summary>
        private static string Required(XElement element, string name)
        {
            var attribute = element.Attribute(name);
            if (attribute == null)
                throw new InvalidDataException($"Attribute {name} is missing on element {element.Name}");
            return attribute.Value;
        }

        private static T GetEnum<T>(XElement element, string name, T defaultValue)
        {
            var attribute = element.Attribute(name);
            // Parsing ignores case, so "stopexecuting" gives ErrorBehaviour.StopExecuting; an
            // unknown name throws ArgumentException.
            return attribute != null ? (T)Enum.Parse(typeof(T), attribute.Value, true) : defaultValue;
        }

        public override string ToString()
        {
            // Null Instructions prints as "Instructions: " with no count.
            return $"{nameof(Instructions)}: {Instructions?.Count}";
        }
    }
}
