/*
 * Imports PFO device descriptions as an XML-based provider. Every file goes to a fixed PFO folder
 * under the base path, and the device list comes from deserializing the file as a KdmlProfile
 * rather than from the XDocument overloads.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport.Providers
{
    using System.IO;
    using System.Xml.Linq;
    using System.Collections.Generic;

    using Dtms.Common;
    using Dtms.Common.Xml.Kdml;
    using Device = BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport.Device;


    /// <summary>
    /// PFO Import
    /// </summary>
    public class PfoProvider : XmlDeviceDescriptionProvider
    {
        public PfoProvider()
            : base("PFOBasedDeviceInformation")
        {
        }

        public override string BasePath
        {
            get
            {
                return Path.Combine(XmlDeviceDescriptionProvider.LandaliaDtmBasePath, "PFO");
            }
        }

        /// <summary>
        /// The path argument is ignored; every file goes to BasePath.
        /// </summary>
        public override string GetTargetPath(string path)
        {
            return this.BasePath;
        }

        /// <summary>
        /// Always returns exactly one device, taking vendor, name and version from the profile and
        /// using zeros, an empty string and null for the other arguments.
        /// </summary>
        public override IList<Device> GetDevices(string fullPath)
        {
            var kdmlProfile = SerializerHelper.Deserialize<KdmlProfile>(fullPath);

            return new List<Device>
                       {
                           new Device(0, 0, string.Empty, kdmlProfile.Device.Vendor, kdmlProfile.Device.Name, kdmlProfile.Device.Version, null)
                       };
        }

        /// <summary>
        /// Returns an empty list, so nothing besides the file itself is copied.
        /// </summary>
        protected override IEnumerable<ReferencedFile> GetReferencedFiles(XDocument document)
        {
            // no referenced files
            return new List<ReferencedFile>();
        }

        /// <summary>
        /// This overload is not supported, so callers must use the path-based GetDevices.
        /// </summary>
        protected override IList<Device> GetDevices(XDocument document)
        {
            throw new System.NotSupportedException();
        }
    }
}
