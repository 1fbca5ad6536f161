/*
 * Describes one generated file by name, target directory and minimum version, and chooses which of
 * its providers applies to a controller.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Syritia.SignalConnection;
using BelneVel.Atoms.Device;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.Configuration;

namespace BelneVel.SignalConnection.XmlGeneration.Configuration
{
    public class ConfigurationFile
    {
        [XmlAttribute("name")]
        public string Filename { get; set; }
        [XmlElement("SinceVersion")]
        public SinceVersion SinceVersion { get; set; }
        [XmlElement("Provider")]
        public Collection<Provider> Providers { get; set; }
        [XmlAttribute("directory")]
        public string TargetDirectory { get; set; }

        /// <summary>
        /// Scans Providers in document order and returns the first provider that has any Product
        /// matching the version and product class. Returns null when none match. Providers and each
        /// Products list must be non-null, because foreach over null throws.
        /// </summary>
        internal Provider GetProvider(string softwareVersion, ProductClass productClass)
        {
            foreach (Provider provider in Providers)
            {
                foreach (Product product in provider.Products)
                {
                    if (product.Matches(softwareVersion, productClass))
                    {
                        return provider;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the firmware version and product class from the controller and delegates to the
        /// overload above.
        /// </summary>
        internal Provider GetProvider(IDeviceController deviceController)
        {
            return GetProvider(deviceController.FirmwareVersion, deviceController.GetProductClass());
        }

    }
}
