/*
 * Reads a device-description container from XML and exposes the description files it lists, keyed
 * by revision, as a read-only repository. The first Get, GetAll or GetByRevision call runs
 * ParseContainerXml. That method keeps only Device elements with two fixed vendor and product IDs
 * and stores each revision's description path, plus the resource path for the configured culture,
 * in descriptionBundles. Later calls reuse that dictionary and wrap each entry in a new
 * DevUserSettingsDescription. Numbers from attributes and ids go through ParseValue, which accepts
 * decimal or 0x-prefixed hex.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.SafeDevContainer
{
    public class SafeDevContainerRepository : ISafeDevContainerRepository
    {
        /// <summary>
        /// Defaults the resource language to en-US.
        /// </summary>
        public SafeDevContainerRepository(XElement safeDevContainerXElement)
            : this(safeDevContainerXElement, new CultureInfo("en-US"))
        {
        }

        public SafeDevContainerRepository(XElement safeDevContainerXElement, CultureInfo language)
        {
            this.safeDevContainerXElement = safeDevContainerXElement ?? throw new ArgumentNullException(nameof(safeDevContainerXElement));
            this.language = language ?? throw new ArgumentNullException(nameof(language));
        }

        public IDevUserSettingsDescription Get(string id)
        {
            // Called only to fill the cache; the returned list is discarded. The id is parsed like
            // the revision attribute, so 0x10 and 16 find the same entry, and an unknown revision
            // gives null.
            GetAll();
            var revision = ParseValue(id);
            if (!descriptionBundles.ContainsKey(revision))
            {
                return null;
            }

            return new DevUserSettingsDescription(revision, descriptionBundles[revision].DescriptionFile, descriptionBundles[revision].ResourceFile);
        }

        public IList<IDevUserSettingsDescription> GetAll()
        {
            // Parsing happens only while the dictionary is empty, so a container with no matching
            // device is scanned again on every call.
            if (!descriptionBundles.Any())
            {
                ParseContainerXml();
            }

            var devices = new List<IDevUserSettingsDescription>();
            foreach (var desc in descriptionBundles)
            {
                devices.Add(new DevUserSettingsDescription(desc.Key, desc.Value.DescriptionFile, desc.Value.ResourceFile));
            }

            return devices;
        }

        /// <summary>
        /// Saving is not supported; both save methods throw.
        /// </summary>
        public void Save(IDevUserSettingsDescription value)
        {
            throw new NotSupportedException();
        }

        public void SaveAll(IList<IDevUserSettingsDescription> values)
        {
            throw new NotSupportedException();
        }

        public IDevUserSettingsDescription GetByRevision(uint revision)
        {
            // Searches a freshly built list in order and returns null when no revision matches.
            return GetAll().FirstOrDefault(all => all.Revision == revision);
        }

        private static byte[] ConvertFromHexString(string hexValue)
        {
            if (hexValue == null)
            {
                throw new ArgumentNullException(nameof(hexValue));
            }

            // Each byte needs two digits, so empty or odd-length input is rejected before
            // conversion.
            if (hexValue.Length == 0 || hexValue.Length % 2 != 0)
            {
                throw new ArgumentException("Argument 'hexValue' is 0 or uneven.");
            }

            var length = hexValue.Length;
            var bytes = new byte[length / 2];

            try
            {
                for (var i = 0; i < length; i += 2)
                {
                    // Each pair of characters becomes one byte in order, so 0A1B gives the bytes
                    // 0x0A and 0x1B.
                    bytes[i / 2] = Convert.ToByte(hexValue.Substring(i, 2), 16);
                }
            }
            catch (FormatException ex)
            {
                throw new ArgumentException("Argument 'hexValue' has no valid hexadecimal format!", ex);
            }

            return bytes;
        }

        private static XElement GetResourceNode(IEnumerable<XElement> resList, string language)
        {
            // Compares the language attribute case-insensitively and returns null when no node
            // matches.
            return resList.FirstOrDefault(node => language.Equals(node.GetAttributeValue("language"), StringComparison.OrdinalIgnoreCase));
        }

        private void ParseContainerXml()
        {
            XNamespace ssdNamespace = @"http://www.landalia.com/safedevdescr";
            var deviceNodes = safeDevContainerXElement.Descendants(ssdNamespace + "Device");
            foreach (var deviceNode in deviceNodes)
            {
                var vendorID = ParseValue(deviceNode.GetAttributeValue("vendorID"));
                var productID = ParseValue(deviceNode.GetAttributeValue("productID"));
                var revision = ParseValue(deviceNode.GetAttributeValue("revision"));
                var descrPath = deviceNode.GetAttributeValue("devDescrPath");
                var resourceDevDescrPath = GetResourceFileName(deviceNode, ssdNamespace);
                // Only these two fixed IDs are kept, and a repeated revision overwrites the
                // earlier entry.
                if (vendorID == 0x000060C8 && productID == 0x0000FFFE)
                {
                    descriptionBundles[revision] = new DescriptionBundle(descrPath, resourceDevDescrPath);
                }
            }
        }

        private string GetResourceFileName(XElement xmlNode, XNamespace ssdNamespace)
        {
            string result = null;
            var resourceNodes = xmlNode.Descendants(ssdNamespace + "Resource").ToList();
            if (resourceNodes.Count != 0)
            {
                // Uses the culture name, for example en-US, so a resource node must carry that
                // tag, ignoring case.
                var language = this.language.Name;
                var node = GetResourceNode(resourceNodes, language);
                if (node != null)
                {
                    // The result stays null when there are no Resource nodes or none in the
                    // configured language.
                    result = node.GetAttributeValue("devDescrResourcePath");
                }
            }

            return result;
        }

        private uint ParseValue(string value)
        {
            if (value.ToLowerInvariant().StartsWith("0x"))
            {
                var hexValue = value.Substring(2);
                // Short hex is left-padded to eight digits, so 0x1A becomes 0000001A.
                if (hexValue.Length < 8)
                {
                    for (var difference = 8 - hexValue.Length; difference > 0; difference--)
                    {
                        hexValue = hexValue.Insert(0, "0");
                    }
                }

                var bytes = ConvertFromHexString(hexValue);
                // The bytes come out most significant first. Reversing them lets BitConverter read
                // them on a little-endian machine: 0000001A becomes 1A 00 00 00, which reads as
                // 26. With more than eight even-length digits, only the last four original bytes
                // are read, and an odd length above eight throws.
                Array.Reverse(bytes);
                return BitConverter.ToUInt32(bytes, 0);
            }

            // Without the prefix, the text must be a plain decimal uint in invariant format;
            // otherwise uint.Parse throws.
            return uint.Parse(value, NumberFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// Cache from revision to file paths, filled by ParseContainerXml while it is empty.
        /// </summary>
        private readonly Dictionary<uint, DescriptionBundle> descriptionBundles = new Dictionary<uint, DescriptionBundle>();
        private readonly XElement safeDevContainerXElement;
        private readonly CultureInfo language;

        /// <summary>
        /// Pairs a description path with its resource path; the resource path is null when no
        /// resource in the configured language was found.
        /// </summary>
        private class DescriptionBundle
        {
            public DescriptionBundle(string fileName, string resourceFileName)
            {
                DescriptionFile = fileName;
                ResourceFile = resourceFileName;
            }

            public string DescriptionFile { get; }

            public string ResourceFile { get; }
        }
    }
}
