/*
 * Event data naming a cell and the device controller removed from it; the get-only properties
 * cannot change after construction, and neither argument is checked for null.
 */
using System;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Interfaces.ProjectMonitoring
{
    public class DeviceControllerRemovedEventArgs : EventArgs  
    {
        public DeviceControllerRemovedEventArgs(ICell cell, IDeviceController removedDeviceController)
        {
            TheCell = cell;
            RemovedDeviceController = removedDeviceController;
        }

        public IDeviceController RemovedDeviceController { get; }

        public ICell TheCell { get; }
    }
}
