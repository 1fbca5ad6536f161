/*
 * Contract for looking up a device controller by its id and for being told when controllers are
 * added or removed.
 */
using System;
using BelneVel.Atoms.Device;

namespace LanviTix.SafetyPlc
{
    public interface IDeviceControllerProvider
    {
        event EventHandler<ControllerChangedEventArgs> ControllerAdded;
        event EventHandler<ControllerChangedEventArgs> ControllerRemoved;

        IDeviceController GetController(string controllerId);
    }
}
