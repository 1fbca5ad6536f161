using Syritia.ObjectStore;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices;

/// <summary>
/// Adds a <see cref="IDeviceController"/> to a <see cref="IRobotsNetwork"/>. 
/// </summary>
public interface IAddControllerToRobotsNetworkCommand : ICommand
{
    /// <summary>
    /// Targets of the command, normally set by Execute.
    /// </summary>
    IDeviceController DeviceController { get; set; }
    IRobotsNetwork RobotsNetwork { get; set; }

    /// <summary>
    /// Adds the controller to the given robots network.
    /// </summary>
    void Execute(IDeviceController deviceController, IRobotsNetwork robotsNetwork);
}
