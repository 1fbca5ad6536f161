/*
 * Event data that carries one repository change kind together with the affected device.
 */
using System;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.Contracts.Discovery
{
    public class DevicesChangedEventArgs : EventArgs
    {
        public DevicesChangedEventArgs(RepositoryChangeType changeType, [CanBeNull]FullDeviceInfo device)
        {
            ChangeType = changeType;
            Device = device;
        }

        public RepositoryChangeType ChangeType { get; private set; }

        /// <summary>
        /// May be null, as the constructor's parameter annotation permits.
        /// </summary>
        public FullDeviceInfo Device { get; private set; }
    }
}
