/*
 * Validation results, with units, for a corner's x and y coordinates.
 */
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Contracts.CellSpace
{
    public interface ICellSpaceCornerValidationInfo
    {
        IValidationResultWithUnit<double> XValidation { get; }

        IValidationResultWithUnit<double> YValidation { get; }
    }
}
