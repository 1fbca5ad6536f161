/*
 * Describes a generator action that sets a firmware type string.
 */
namespace Landalia.Projector.ActionsCore.DeviceControllerActions
{
    public interface ISetFirmwareTypeAction : IGeneratorAction
    {
        string FirmwareType { get; set; }
    }
}
