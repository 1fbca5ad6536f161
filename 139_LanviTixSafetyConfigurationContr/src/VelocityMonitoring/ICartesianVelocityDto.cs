/*
 * Cartesian velocity settings: maximum, reduced and reduced T1 velocities as value objects, plus
 * the monitoring flag.
 */
namespace LanviTix.SafetyConfiguration.Contracts.VelocityMonitoring
{
  public interface ICartesianVelocityDto
  {
    IValueObject<double> CartesianMaxVelocity { get; }

    bool CartesianMonitoringEnabled { get; }

    IValueObject<double> CartesianReducedVelocity { get; }

    IValueObject<double> CartesianReducedVelocityT1 { get; }
  }
}
