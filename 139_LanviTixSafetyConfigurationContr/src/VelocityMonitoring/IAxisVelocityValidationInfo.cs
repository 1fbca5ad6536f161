/*
 * Validation results, each with a unit, for the linear and rotational axis maximum velocities.
 */
namespace LanviTix.SafetyConfiguration.Contracts.VelocityMonitoring
{
  using LanviTix.SafetyConfiguration.Contracts.Validation;

  public interface IAxisVelocityValidationInfo
  {
    IValidationResultWithUnit<double> LinearAxisMaxVelocityValidation { get; }

    IValidationResultWithUnit<double> RotationalAxisMaxVelocityValidation { get; }
  }
}
