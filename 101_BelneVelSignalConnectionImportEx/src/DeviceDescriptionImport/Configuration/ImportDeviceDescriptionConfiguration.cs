/*
 * Serves as the XML root that lists the device descriptions, and maps a file path or a provider
 * type to an entry by resolving each Provider type name through reflection.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport.Configuration
{
    using System.Xml.Serialization;

    /// <summary>
    /// Root class of deviceDescriptions.xml file
    /// </summary>
    [XmlRoot("DeviceDescriptions")]
    public class ImportDeviceDescriptionConfiguration
    {
        [XmlElement("DeviceDescription")]
        public DeviceDescription[] DeviceDescriptions { get; set; }

        /// <summary>
        /// Tries the entries in document order and creates a new provider for each one through its
        /// parameterless constructor; the first provider whose CanOpen accepts the path is
        /// returned. It returns null only when the array is absent and throws
        /// InvalidDeviceDescriptionException when no provider matches.
        /// </summary>
        internal IDeviceDescriptionProvider GetProvider(string path)
        {
            if (this.DeviceDescriptions == null)
            {
                return null;
            }

            foreach (DeviceDescription deviceDescription in DeviceDescriptions)
            {
                if (deviceDescription.Installed)
                {
                    // Type.GetType returns null for a name it cannot resolve, and such entries are
                    // skipped.
                    var type = System.Type.GetType(deviceDescription.Provider);
                    if (type != null)
                    {
                        var provider = (IDeviceDescriptionProvider)type.GetConstructor(System.Type.EmptyTypes).Invoke(null);
                        if (provider.CanOpen(path))
                        {
                            return provider;
                        }
                    }
                }
            }

            throw new InvalidDeviceDescriptionException();
        }

        /// <summary>
        /// Returns the first entry whose Provider name resolves to exactly this type, and throws
        /// InvalidOperationException if none does.
        /// </summary>
        internal DeviceDescription GetDescription(System.Type providerType)
        {
            foreach (var description in this.DeviceDescriptions)
            {
                if (System.Type.GetType(description.Provider) == providerType)
                {
                    return description;
                }
            }

            throw new System.InvalidOperationException();
        }
    }
}
