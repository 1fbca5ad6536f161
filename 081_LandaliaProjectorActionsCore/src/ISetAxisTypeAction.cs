/*
 * Describes a generator action that sets the type of a numbered axis; the type may be null.
 */
namespace Landalia.Projector.ActionsCore
{
    public interface ISetAxisTypeAction : IGeneratorAction
    {
        int AxisNumber { get; set; }

        AxisType? AxisType { get; set; }
    }
}
