using System;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.DiscoveryService.Client
{
    /// <summary>
    /// A controller that announced itself (hello) or its leaving (bye).
    /// </summary>
    public class DiscoveryEventArgs : EventArgs
    {
        public DiscoveryEventArgs(DeviceInfo device)
        {
            Device = device;
        }

        public DeviceInfo Device { get; }
    }
}
