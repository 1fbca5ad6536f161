/*
 * Validation results, with units, for the four numeric axis monitoring settings; brake time is
 * checked as uint, like its IValueObject in the axis DTO, the others as double.
 */
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Contracts.AxisMonitoring
{
    public interface IAxisMonitoringValidationInfo
    {
        IValidationResultWithUnit<uint> BrakeTimeValidation { get; }

        IValidationResultWithUnit<double> ReducedVelocityT1Validation { get; }

        IValidationResultWithUnit<double> ReducedVelocityValidation { get; }

        IValidationResultWithUnit<double> ToleranceValidation { get; }
    }
}
