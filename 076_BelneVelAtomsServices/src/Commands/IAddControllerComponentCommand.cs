/*
 * Command contract that adds a component to a device controller; the unique-names switch can be
 * passed to Execute or set through EnsureUniqueNames.
 */
using Syritia.ObjectStore;

using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands;

public interface IAddControllerComponentCommand : ICommand
{
    IDeviceController DeviceController { get; set; }
    IControllerComponent ControllerComponent { get; set; }
    bool EnsureUniqueNames { get; set; }
    void Execute(IDeviceController controller, IControllerComponent component);
    void Execute(IDeviceController controller, IControllerComponent component, bool ensureUniqueNames);
}
