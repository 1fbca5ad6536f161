/*
 * Command contract that adds a device controller to a cell and team. Its eight Execute overloads
 * cover every combination of optional display name, out-of-date flag and robot team. The read-only
 * properties expose the controller, parent cell and team involved. Index, OriginalDeviceController
 * and CheckNumberOfControllers can be set before execution.
 */
using Syritia.ObjectStore;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands;

public interface IAddDeviceControllerToCellAndTeamCommand : ICommand
{
    IDeviceController DeviceController { get; }
    string DisplayName { get; set; }
    int Index { get; set; }
    bool IsOutofDate { get; set; }
    IDeviceController OriginalDeviceController { get; set; }
    ICell ParentCell { get; }
    IRoboTeam RoboTeam { get; }
    bool CheckNumberOfControllers { get; set; }

    void Execute(IDeviceController deviceController, string displayName);
    void Execute(IDeviceController deviceController, string displayName, IRoboTeam roboTeam);
    void Execute(IDeviceController deviceController, string displayName, bool isOutofDate);
    void Execute(IDeviceController deviceController, bool isOutofDate);
    void Execute(IDeviceController deviceController, bool isOutofDate, IRoboTeam roboTeam);
    void Execute(IDeviceController deviceController);
    void Execute(IDeviceController deviceController, IRoboTeam roboTeam);
    void Execute(IDeviceController deviceController, string displayName, bool isOutofDate, IRoboTeam roboTeam);
}
