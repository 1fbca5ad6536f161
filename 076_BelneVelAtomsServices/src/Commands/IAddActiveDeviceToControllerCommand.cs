/*
 * Command contract that adds an active device to a device controller, with a switch for checking
 * the option version.
 */
using Syritia.ObjectStore;

using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands;

public interface IAddActiveDeviceToControllerCommand : ICommand
{
    IActiveDevice ActiveDevice { get; }

    void Execute(IDeviceController deviceController, IActiveDevice device);

    IObjectStore ObjectStore { get; }

    bool CheckOptionVersion { get; set; }
}
