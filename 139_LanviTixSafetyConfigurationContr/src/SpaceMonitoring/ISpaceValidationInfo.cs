/*
 * Validation of a space's maximum velocity, which carries a unit, and of its name as a string
 * result.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring
{
  using LanviTix.SafetyConfiguration.Contracts.Validation;

  public interface ISpaceValidationInfo
  {
    IValidationResultWithUnit<double> MaxVelocityValidation { get; }

    IValidationResult<string> NameValidation { get; }
  }
}
