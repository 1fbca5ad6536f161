/*
 * Describes a catalog by type, version and a case-insensitive key/value metadata table. It
 * round-trips that description through a small XML document: a Catalog root with Type and Version
 * attributes and a MetaData element of Property children. Equality and hashing use only type and
 * version, so two descriptions with different metadata compare equal. Load returns the shared
 * Unknown instance when the document has no root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Catalogs
{
    public class CatalogInformation : ICatalogInformation, IEquatable<CatalogInformation>
    {
        public CatalogInformation(CatalogType type) : this(type, null)
        {
        }

        public CatalogInformation(CatalogType type, string version) : this(type, version, new Dictionary<string, string>())
        {
        }

        public CatalogInformation(CatalogType type, string version,  Dictionary<string,string> metaData)
        {
            Type = type;
            Version = version;
            // The metadata is copied into a new case-insensitive dictionary, so later changes to
            // the caller's dictionary are not seen. Input keys that differ only by case make this
            // copy throw ArgumentException.
            MetaData = new Dictionary<string, string>(metaData, StringComparer.InvariantCultureIgnoreCase);
        }

        public CatalogType Type { get; }
        public string Version { get; }

        /// <summary>
        /// The property is get-only, but its contents stay mutable. Entries added after
        /// construction do not affect Equals or GetHashCode.
        /// </summary>
        public Dictionary<string, string> MetaData { get; }

        public bool Equals(CatalogInformation other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Ignoring MetaData
            return Type == other.Type && string.Equals(Version, other.Version);
        }

        /// <summary>
        /// Shared instance with Unknown type and no version; it equals any other Unknown
        /// description that has no version.
        /// </summary>
        public static CatalogInformation Unknown { get; } = new CatalogInformation(CatalogType.Unknown, null);

        /// <summary>
        /// object.Equals handles null on either side before calling the virtual Equals, so two null
        /// operands are equal and null never equals an instance.
        /// </summary>
        public static bool operator ==(CatalogInformation left, CatalogInformation right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(CatalogInformation left, CatalogInformation right)
        {
            return !Equals(left, right);
        }

        public static CatalogInformation Load(Stream stream)
        {
            var document = XDocument.Load(stream);
            if (document.Root == null)
                return Unknown;

            var type = document.Root.GetAttributeValue<CatalogType>("Type");
            var version = document.Root.Attribute("Version")?.Value;

            // Null when there is no MetaData element, so a document with only Type and Version
            // yields an empty table.
            var propertyXElements = document.Root.Element("MetaData")?.Elements("Property").ToList();
            var metaData = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

            if (propertyXElements != null && propertyXElements.Any())
            {
                foreach (var xElement in propertyXElements)
                {
                    var key = xElement.Attribute("Key")?.Value;
                    var value = xElement.Attribute("Value")?.Value;
                    // Properties without a Key attribute are skipped, and a missing Value
                    // attribute gives a null value. A repeated key, compared without case, makes
                    // Add throw.
                    if (key != null)
                    {
                        metaData.Add(key, value);
                    }
                }
            }

            return new CatalogInformation(type, version, metaData);
        }

        public static CatalogInformation Load(string filePath)
        {
            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                return Load(stream);
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Requires an exact type match, so an instance of a derived type never equals a base
            // instance through this overload.
            if (obj.GetType() != this.GetType())
                return false;

            return Equals((CatalogInformation) obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply wrap instead of throwing in checked builds. For example,
            // a Type whose int value is 1 with a null Version hashes to 397.
            unchecked
            {
                return ((int) Type * 397) ^ (Version != null ? Version.GetHashCode() : 0);
            }
        }

        public void Save(Stream stream)
        {
            var root = new XElement("Catalog");
            root.Add(new XAttribute("Type", Type));
            // A null version is written as no attribute at all, which Load reads back as null.
            if (Version != null)
                root.Add(new XAttribute("Version", Version));

            // The MetaData element is written only when there is at least one entry; Load treats
            // its absence as an empty table.
            if (MetaData != null && MetaData.Any())
            {
                var element = new XElement("MetaData");
                foreach (var pair in MetaData)
                {
                    element.Add(new XElement("Property",
                        new XAttribute("Key", pair.Key),
                        new XAttribute("Value", pair.Value)));
                }
                root.Add(element);
            }

            var document = new XDocument(root);
            using (var writer = new XmlTextWriter(stream, Encoding.UTF8) { Formatting = Formatting.Indented })
            {
                document.WriteTo(writer);
            }
        }

        public void Save(string filePath)
        {
            // FileMode.Create replaces an existing file at the path rather than appending to it.
            using (var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                Save(fileStream);
            }
        }

        public override string ToString()
        {
            return $"Type: {Type}, Version: {Version}";
        }

    }
}
