/*
 * Describes a generator action that adds a machine from a named catalog under an id and machine
 * name, with flange frame and origin given as Frame values.
 */
using Landalia.Projector.ActionsCore.DeviceControllerActions;

namespace Landalia.Projector.ActionsCore.DeviceControllerActions
{
    public interface IAddKinematicMachineAction : IGeneratorAction
    {
        string CatalogName { get; set; }

        string Id { get; set; }

        string MachineName { get; set; }

        Frame FlangeFrame { get; set; }

        Frame Origin { get; set; }
    }
}
