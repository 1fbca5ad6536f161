/*
 * Validation results for the six origin values of a Cartesian space: A, B and C for orientation
 * and X, Y and Z for position. Each result carries a unit.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring
{
  using LanviTix.SafetyConfiguration.Contracts.Validation;

  public interface ISpaceCartesianOriginValidationInfo
  {
    IValidationResultWithUnit<double> OriginAValidation { get; }

    IValidationResultWithUnit<double> OriginBValidation { get; }

    IValidationResultWithUnit<double> OriginCValidation { get; }

    IValidationResultWithUnit<double> OriginXValidation { get; }

    IValidationResultWithUnit<double> OriginYValidation { get; }

    IValidationResultWithUnit<double> OriginZValidation { get; }
  }
}
