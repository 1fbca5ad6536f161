/*
 * Event data wrapping one device record.
 */
using System;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.Contracts.Discovery
{
    public class DevicesEventArgs : EventArgs
    {
        public DevicesEventArgs(DeviceInfoService.DeviceInfo device)
        {
			this.DeviceInfo = device;
        }

        public DeviceInfoService.DeviceInfo DeviceInfo { get; private set; }

        /// <summary>
        /// Null when the stored record is not a FullDeviceInfo, since the as cast yields null
        /// instead of throwing.
        /// </summary>
        public FullDeviceInfo FullDeviceInfo { get { return this.DeviceInfo as FullDeviceInfo; } }
    }
}
