/*
 * Describes a generator action that sets a firmware version string.
 */
namespace Landalia.Projector.ActionsCore.DeviceControllerActions
{
    public interface ISetFirmwareVersionAction : IGeneratorAction
    {
        string FirmwareVersion { get; set; }
    }
}
