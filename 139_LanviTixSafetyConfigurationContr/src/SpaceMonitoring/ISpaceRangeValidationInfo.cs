/*
 * Validation results, each with a unit, for the lower and upper bound of an axis range.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring
{
  using LanviTix.SafetyConfiguration.Contracts.Validation;

  public interface ISpaceRangeValidationInfo
  {
    IValidationResultWithUnit<double> LowerBoundValidation { get; }

    IValidationResultWithUnit<double> UpperBoundValidation { get; }
  }
}
