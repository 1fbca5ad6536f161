/*
 * A list of provisioning packages plus optional string attributes, with static and instance
 * methods to save and load it as XML or JSON. XML is written and read by hand through LINQ to XML.
 * JSON goes through Newtonsoft.Json, with a custom converter for the package list. Instance Save
 * methods forward to the static ones, and the Load methods return this concrete type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using BelneVel.Update.Core.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BelneVel.Update.Core
{
    public class ProvisioningPackageSet : IProvisioningPackageSet
    {
        public ProvisioningPackageSet(IReadOnlyList<IProvisioningPackage> packages) : this(packages, null)
        {
        }

        /// <summary>
        /// Json.NET uses this to rebuild the set from the "Packages" and "Attributes" properties;
        /// neither argument is copied or checked for null.
        /// </summary>
        [JsonConstructor]
        public ProvisioningPackageSet(IReadOnlyList<IProvisioningPackage> packages, IDictionary<string, string> attributes)
        {
            Packages = packages;
            Attributes = attributes;
        }

        /// <summary>
        /// The named converter reads and writes the entries of this interface-typed list.
        /// </summary>
        [JsonConverter(typeof(ProvisioningPackageListJsonConverter))]
        public IReadOnlyList<IProvisioningPackage> Packages { get; }

        public IDictionary<string, string> Attributes { get; }

        public static void SaveAsXml(IProvisioningPackageSet set, string filePath)
        {
            if (set == null) throw new ArgumentNullException(nameof(set));
            // FileMode.Create truncates an existing file; other processes may still read it while
            // it is being written.
            using (var stream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                SaveAsXml(set, stream);
            }
        }

        /// <summary>
        /// The root ProvisioningPackageSet holds a Packages element of Package elements and an
        /// Attributes element of Attribute elements with Key and Value. A null Packages or
        /// Attributes leaves its element out, while an empty one writes an empty element, so
        /// loading keeps null and empty apart.
        /// </summary>
        public static void SaveAsXml(IProvisioningPackageSet set, Stream stream)
        {
            if (set == null) throw new ArgumentNullException(nameof(set));
            if (stream == null) throw new ArgumentNullException(nameof(stream));

            var document = new XDocument(new XDeclaration("1.0", "UTF-8", "yes"));
            var root = new XElement("ProvisioningPackageSet");
            document.Add(root);

            if (set.Packages != null)
            {
                var packagesElement = new XElement("Packages");
                root.Add(packagesElement);

                foreach (var package in set.Packages)
                    packagesElement.Add(GetPackageElement(package));
            }

            if (set.Attributes != null)
            {
                var attributesElement = new XElement("Attributes");
                root.Add(attributesElement);

                foreach (var attribute in set.Attributes)
                    attributesElement.Add(new XElement("Attribute", new XAttribute("Key", attribute.Key),
                        new XAttribute("Value", attribute.Value)));
            }

            // Disposing the StreamWriter also closes the caller's stream, so the stream cannot be
            // used after this returns.
            using (var writer = new StreamWriter(stream, Encoding.UTF8))
            {
                document.Save(writer);
            }
        }

        public static IProvisioningPackageSet LoadFromXml(string filePath)
        {
            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return LoadFromXml(stream);
            }
        }

        public static IProvisioningPackageSet LoadFromXml(Stream stream)
        {
            if (stream == null) throw new ArgumentNullException(nameof(stream));
            var document = XDocument.Load(stream);
            var rootElement = document.Root;
            // An XML document without a root element is rejected as invalid data.
            if (rootElement == null) throw new InvalidDataException();
            var packages = GetPackages(rootElement);
            var attributes = GetAttributes(rootElement);
            return new ProvisioningPackageSet(packages, attributes);
        }

        public static void SaveAsJson(IProvisioningPackageSet set, string filePath)
        {
            if (set == null) throw new ArgumentNullException(nameof(set));

            using (var stream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                SaveAsJson(set, stream);
            }
        }

        public static void SaveAsJson(IProvisioningPackageSet set, Stream stream)
        {
            if (set == null) throw new ArgumentNullException(nameof(set));

            // As with XML, disposing the writer closes the passed stream.
            using (var writer = new StreamWriter(stream, Encoding.UTF8))
            {
                // DefaultValueHandling.Ignore leaves out properties that hold their default value,
                // such as null strings. StringEnumConverter writes enums by name rather than by
                // number.
                var serializerSettings = new JsonSerializerSettings {DefaultValueHandling = DefaultValueHandling.Ignore};
                serializerSettings.Converters.Add(new StringEnumConverter());
                writer.Write(JsonConvert.SerializeObject(set, Formatting.Indented, serializerSettings));
            }
        }

        public static IProvisioningPackageSet LoadFromJson(string filePath)
        {
            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return LoadFromJson(stream);
            }
        }

        public static IProvisioningPackageSet LoadFromJson(Stream stream)
        {
            if (stream == null) throw new ArgumentNullException(nameof(stream));

            // The reader detects the encoding from a byte order mark and falls back to UTF-8 when
            // there is none; the whole text is read before deserializing.
            using (var reader = new StreamReader(stream, Encoding.UTF8, true))
            {
                var json = reader.ReadToEnd();
                var provisioningPackageSet = JsonConvert.DeserializeObject<ProvisioningPackageSet>(json);
                return provisioningPackageSet;
            }
        }

        /// <summary>
        /// A missing Packages element yields null, not an empty list. The four required attributes
        /// throw InvalidDataException when absent. ChecksumType defaults to None and Checksum to
        /// null, the same values GetPackageElement leaves out.
        /// </summary>
        private static List<IProvisioningPackage> GetPackages(XElement element)
        {
            var packagesElement = element.Element("Packages");
            if (packagesElement == null) return null;

            var packages = new List<IProvisioningPackage>();
            foreach (var packageElement in packagesElement.Elements("Package"))
            {
                var packageName = GetStringAttributeValue(packageElement, "PackageName");
                var packageVersion = GetStringAttributeValue(packageElement, "PackageVersion");
                var packageType = GetStringAttributeValue(packageElement, "PackageType");
                var downloadUrl = GetStringAttributeValue(packageElement, "DownloadUrl");
                var checksumType = GetEnumAttributeValue(packageElement, "ChecksumType", ChecksumType.None);
                var checksum = GetStringAttributeValue(packageElement, "Checksum", null);
                packages.Add(new ProvisioningPackage(packageName, packageVersion, packageType, downloadUrl,
                    checksumType,
                    checksum));
            }

            return packages;
        }

        /// <summary>
        /// Parsing ignores case, so a value that differs from a member name only in case still
        /// matches; a value that names no member makes Enum.Parse throw ArgumentException.
        /// </summary>
        private static T GetEnumAttributeValue<T>(XElement element, string name, T defaultValue)
        {
            var attribute = element.Attribute(name);
            return attribute != null ? (T) Enum.Parse(typeof(T), attribute.Value, true) : defaultValue;
        }

        /// <summary>
        /// Used for required attributes: a missing one stops the whole load with
        /// InvalidDataException instead of producing a package with a null field.
        /// </summary>
        private static string GetStringAttributeValue(XElement element, string name)
        {
            var attribute = element.Attribute(name);
            if (attribute == null)
                throw new InvalidDataException($"Attribute {name} is missing on element {element.Name}");
            return attribute.Value;
        }

        private static string GetStringAttributeValue(XElement element, string name, string defaultValue)
        {
            return element.Attribute(name)?.Value ?? defaultValue;
        }

        /// <summary>
        /// XAttribute rejects null values, so PackageName, PackageVersion, PackageType and
        /// DownloadUrl must be set. ChecksumType None and a null Checksum are skipped to match the
        /// loader's defaults.
        /// </summary>
        private static XElement GetPackageElement(IProvisioningPackage package)
        {
            var element = new XElement("Package");
            element.Add(new XAttribute("PackageName", package.PackageName));
            element.Add(new XAttribute("PackageVersion", package.PackageVersion));
            element.Add(new XAttribute("PackageType", package.PackageType));
            element.Add(new XAttribute("DownloadUrl", package.DownloadUrl));
            if (package.ChecksumType != ChecksumType.None)
                element.Add(new XAttribute("ChecksumType", package.ChecksumType));
            if (package.Checksum != null) element.Add(new XAttribute("Checksum", package.Checksum));
            return element;
        }

        /// <summary>
        /// ToDictionary throws ArgumentException on a repeated Key. A missing Attributes element
        /// yields null.
        /// </summary>
        private static IDictionary<string, string> GetAttributes(XElement element)
        {
            var attributesElement = element.Element("Attributes");
            if (attributesElement == null) return null;

            var attributes = attributesElement.Elements("Attribute").ToDictionary(
                a => GetStringAttributeValue(a, "Key"), a => GetStringAttributeValue(a, "Value"));
            return attributes;
        }

        public void SaveAsXml(string filePath)
        {
            SaveAsXml(this, filePath);
        }

        public void SaveAsXml(Stream stream)
        {
            SaveAsXml(this, stream);
        }

        public void SaveAsJson(string filePath)
        {
            SaveAsJson(this, filePath);
        }

        public void SaveAsJson(Stream stream)
        {
            SaveAsJson(this, stream);
        }

        /// <summary>
        /// Reports only how many packages the set holds, for example "Packages: 3".
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(Packages)}: {Packages.Count}";
        }
    }
}
