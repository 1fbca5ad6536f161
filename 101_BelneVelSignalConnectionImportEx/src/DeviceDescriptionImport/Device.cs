using System;

namespace BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport
{
    /// <summary>
    /// One device that a device description file describes (as shown on the wizard's device pages).
    /// </summary>
    public class Device
    {
        /// <summary>
        /// Creates a device description entry.
        /// </summary>
        public Device(uint vendorId, uint deviceId, string deviceType, string vendor, string name, string version, string fileName)
        {
            this.VendorId = vendorId;
            this.DeviceId = deviceId;
            this.DeviceType = deviceType;
            this.Vendor = vendor;
            this.Name = name;
            this.Version = version;
            this.FileName = fileName;
        }

        public uint VendorId { get; }

        public uint DeviceId { get; }

        public string DeviceType { get; }

        public string Vendor { get; }

        public string Name { get; }

        public string Version { get; }

        /// <summary>
        /// The description file the device came from (without its folder); null when not recorded.
        /// </summary>
        public string FileName { get; }

        /// <summary>
        /// Whether <paramref name="other"/> describes the same device (ids, type, vendor, name and
        /// version; the source file is not compared).
        /// </summary>
        public bool Matches(Device other)
        {
            return other != null
                && this.VendorId == other.VendorId
                && this.DeviceId == other.DeviceId
                && string.Equals(this.DeviceType ?? string.Empty, other.DeviceType ?? string.Empty, StringComparison.OrdinalIgnoreCase)
                && string.Equals(this.Vendor ?? string.Empty, other.Vendor ?? string.Empty, StringComparison.OrdinalIgnoreCase)
                && string.Equals(this.Name ?? string.Empty, other.Name ?? string.Empty, StringComparison.OrdinalIgnoreCase)
                && string.Equals(this.Version ?? string.Empty, other.Version ?? string.Empty, StringComparison.OrdinalIgnoreCase);
        }
    }
}
