/*
 * Event data that names a USB device and says whether it was added or removed. Arrival is an alias
 * of Add.
 */
using System;
using BelneVel.Common.UsbHelper;

namespace BelneVel.Vrp.Base
{
    public class UsbDeviceChangeEventArgs : EventArgs
    {
        /// <summary>
        /// The private constructor means every instance must be created with a device.
        /// </summary>
        private UsbDeviceChangeEventArgs()
        {
        }

        public UsbDeviceChangeEventArgs(UsbDevice usbDevice, DeviceChangeType changeType)
        {
            // A null device throws, so handlers can read Device without a null check.
            this.Device = usbDevice ?? throw new ArgumentNullException(nameof(usbDevice));
            this.ChangeType = changeType;
        }

        public UsbDevice Device { get; }

        public DeviceChangeType ChangeType { get; }

        public enum DeviceChangeType
        {
            Add,
            Remove,

            /// <summary>The name another version's callers give <see cref="Add"/>.</summary>
            Arrival = Add,
        }
    }
}
