/*
 * Tracks device controllers: events for added, removed and updated controllers, controller DTOs by
 * id or all at once, and a controller's path.
 */
using System;
using System.Collections.Generic;
using BelneVel.Atoms.Device;

namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
    public interface IDeviceControllerTracker
    {
        event EventHandler<ControllerChangedEventArgs> ControllerAdded;

        event EventHandler<ControllerChangedEventArgs> ControllerRemoved;

        event EventHandler<ControllerChangedEventArgs> ControllerUpdated;


        string GetControllerPath(IDeviceController controller);

        ControllerDto GetDeviceControllerDto(string controllerId);

        IEnumerable<ControllerDto> GetDeviceControllerDtos();
    }
}
