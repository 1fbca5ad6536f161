/*
 * Validation results, each with a unit, for the Cartesian maximum, reduced and reduced T1
 * velocities; the monitoring flag has no entry.
 */
namespace LanviTix.SafetyConfiguration.Contracts.VelocityMonitoring
{
  using LanviTix.SafetyConfiguration.Contracts.Validation;

  public interface ICartesianVelocityValidationInfo
  {
    IValidationResultWithUnit<double> CartesianMaxVelocityValidation { get; }

    IValidationResultWithUnit<double> CartesianReducedVelocityT1Validation { get; }

    IValidationResultWithUnit<double> CartesianReducedVelocityValidation { get; }
  }
}
