/*
 * Exposes the active device controller and events raised before and after it changes.
 */
using System;

using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices;

public interface IDeviceControllerContext
{
    IDeviceController ActiveDeviceController { get; }
    
    event EventHandler ActiveDeviceControllerChanged;
    event EventHandler BeforeActiveDeviceControllerChanged;
}
