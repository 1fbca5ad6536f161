/*
 * Command contract that adds bus structure to an active device for a device controller and returns
 * the resulting device.
 */
using JetBrains.Annotations;

using Syritia.ObjectStore;

using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands;

public interface IAddBusstructureToActiveDeviceCommand : ICommand
{
    IActiveDevice ActiveDevice { get; }
    IDeviceController DeviceController { get; }
    IActiveDevice Execute(IActiveDevice activeDevice, IDeviceController deviceController);
}
