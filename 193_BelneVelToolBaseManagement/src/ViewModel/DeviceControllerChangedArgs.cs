/*
 * Event data carrying the device controller that a change refers to, set once in the constructor
 * and never changed afterwards.
 */
using System;
using BelneVel.Atoms.Device;

namespace BelneVel.ToolBaseManagement.ViewModel
{
    public class DeviceControllerChangedArgs : EventArgs
    {
        public DeviceControllerChangedArgs(IDeviceController controller)
        {
            Controller = controller;
        }

        public IDeviceController Controller { get; }
    }
}
