using Syritia.ObjectStore;

using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands;

/// <summary>
/// Adds a <see cref="IDeviceController"/> to a <see cref="IRoboTeam"/>.
/// </summary>
public interface IAddControllerToTeamCommand : ICommand
{
    IRoboTeam RoboTeam { get; set; }
    IDeviceController DeviceController { get; set; }

    /// <summary>
    /// Adds the controller to the team; the index overload sets the controller's position.
    /// </summary>
    void Execute(IDeviceController deviceController, IRoboTeam team);
    void Execute(IDeviceController deviceController, IRoboTeam team, int index);
}
