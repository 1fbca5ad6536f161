/*
 * Event data carrying a device controller together with its device info; the constructor stores
 * both as given, without null checks, and neither can be replaced afterwards.
 */
using System;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.AtomsServices.Interfaces.Activation
{
    public class ActivationEventArgs : EventArgs
    {
        public ActivationEventArgs(BelneVel.Atoms.Device.IDeviceController controller, DeviceInfo deviceInfo)
        {
            Controller = controller;
            DeviceInfo = deviceInfo;
        }

        public BelneVel.Atoms.Device.IDeviceController Controller { get; private set; }
        public DeviceInfo DeviceInfo { get; private set; }
    }
}
