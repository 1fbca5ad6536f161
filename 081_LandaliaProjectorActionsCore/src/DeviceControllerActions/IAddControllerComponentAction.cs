/*
 * Describes a generator action that adds a controller component named by its type.
 */
namespace Landalia.Projector.ActionsCore.DeviceControllerActions
{
    public interface IAddControllerComponentAction : IGeneratorAction
    {
        string ComponentType { get; set; }
    }
}
