/*
 * Describes a generator action that adds a device controller, giving its type, display name, id,
 * firmware type and generation, supply voltage and robot name.
 */
namespace Landalia.Projector.ActionsCore.CellAction
{
    public interface IAddDeviceControllerAction : IGeneratorAction
    {
        string ControllerType { get; set; }

        string DisplayName { get; set; }

        string Id { get; set; }

        string FirmwareType { get; set; }

        string ControllerGeneration { get; set; }

        int SupplyVoltage { get; set; }

        string RobotName { get; set; }
    }
}
