/*
 * Validation results, each with a unit, for the six Cartesian size bounds. They match the minimum
 * and maximum fields of ISafetySpaceCartesianSizeDto.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring
{
  using LanviTix.SafetyConfiguration.Contracts.Validation;

  public interface ISpaceCartesianSizeValidationInfo
  {
    IValidationResultWithUnit<double> XMaxValidation { get; }

    IValidationResultWithUnit<double> XMinValidation { get; }

    IValidationResultWithUnit<double> YMaxValidation { get; }

    IValidationResultWithUnit<double> YMinValidation { get; }

    IValidationResultWithUnit<double> ZMaxValidation { get; }

    IValidationResultWithUnit<double> ZMinValidation { get; }
  }
}
