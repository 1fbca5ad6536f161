using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;

namespace BelneVel.Common.UsbHelper
{
    /// <summary>
    /// Finds the USB storage devices that are mounted as local drives.
    /// </summary>
    public static class UsbHelper
    {
        /// <summary>
        /// The USB storage devices with a local drive (drive letter, or mount point off Windows), each with
        /// the serial number of its disk; null when the scan fails.
        /// </summary>
        public static IEnumerable<UsbDevice> GetAllUsbDevicesForLocalDrives()
        {
            try
            {
                return Environment.OSVersion.Platform == PlatformID.Win32NT ? GetWindowsDevices() : GetUnixDevices();
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static List<UsbDevice> GetWindowsDevices()
        {
            var devices = new List<UsbDevice>();
            using (var disks = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive WHERE InterfaceType='USB'"))
            {
                foreach (ManagementObject disk in disks.Get())
                {
                    string serialNumber = Convert.ToString(disk["SerialNumber"])?.Trim();
                    foreach (ManagementObject partition in disk.GetRelated("Win32_DiskPartition"))
                    {
                        foreach (ManagementObject logicalDisk in partition.GetRelated("Win32_LogicalDisk"))
                        {
                            devices.Add(new UsbDevice(Convert.ToString(logicalDisk["DeviceID"]), serialNumber));
                        }
                    }
                }
            }
            return devices;
        }

        /// <summary>
        /// The mounted block devices (/proc/mounts) whose udev record (/run/udev/data/b&lt;major&gt;:&lt;minor&gt;)
        /// names the USB bus; the mount point stands for the drive letter.
        /// </summary>
        private static List<UsbDevice> GetUnixDevices()
        {
            var devices = new List<UsbDevice>();
            foreach (string line in File.ReadAllLines("/proc/mounts"))
            {
                string[] fields = line.Split(' ');
                if (fields.Length < 2 || !fields[0].StartsWith("/dev/", StringComparison.Ordinal))
                {
                    continue;
                }
                string numbersFile = Path.Combine("/sys/class/block", Path.GetFileName(fields[0]), "dev");
                if (!File.Exists(numbersFile))
                {
                    continue;
                }
                string udevFile = "/run/udev/data/b" + File.ReadAllText(numbersFile).Trim();
                if (!File.Exists(udevFile))
                {
                    continue;
                }
                string[] properties = File.ReadAllLines(udevFile);
                if (!properties.Contains("E:ID_BUS=usb"))
                {
                    continue;
                }
                string serial = properties.FirstOrDefault(p => p.StartsWith("E:ID_SERIAL_SHORT=", StringComparison.Ordinal))
                    ?? properties.FirstOrDefault(p => p.StartsWith("E:ID_SERIAL=", StringComparison.Ordinal));
                devices.Add(new UsbDevice(fields[1].Replace("\\040", " "), serial?.Substring(serial.IndexOf('=') + 1)));
            }
            return devices;
        }
    }
}
