/*
 * Describes a generator action that sets optional lower and upper software bounds for a numbered
 * axis.
 */
namespace Landalia.Projector.ActionsCore
{
    public interface ISetSoftBoundAction : IGeneratorAction
    {
        int AxisNumber { get; set; }

        double? SoftwareBoundLower { get; set; }

        double? SoftwareBoundUpper { get; set; }
    }
}
