/*
 * Event data naming a cell and the device controller added to it; both are get-only properties,
 * fixed once the constructor returns.
 */
using System;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Interfaces.ProjectMonitoring
{
    public class DeviceControllerAddedEventArgs : EventArgs
    {
        public DeviceControllerAddedEventArgs(ICell cell, IDeviceController addedDeviceController)
        {
            TheCell = cell;
            AddedDeviceController = addedDeviceController;
        }

        public IDeviceController AddedDeviceController { get; }

        public ICell TheCell { get; }
    }
}
