/*
 * Validation results, with units, for the three cartesian reference coordinates; the axis variant
 * uses IValidationResult, which has no unit.
 */
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Contracts.ReferencePosition
{
    public interface ICartesianReferencePositionValidationInfo
    {
        IValidationResultWithUnit<double> XCoordinateValidation { get; }

        IValidationResultWithUnit<double> YCoordinateValidation { get; }

        IValidationResultWithUnit<double> ZCoordinateValidation { get; }
    }
}
