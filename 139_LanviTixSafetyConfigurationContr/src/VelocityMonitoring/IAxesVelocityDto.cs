/*
 * Maximum velocities for linear and rotational axes, as value objects.
 */
namespace LanviTix.SafetyConfiguration.Contracts.VelocityMonitoring
{
  public interface IAxesVelocityDto
  {
    IValueObject<double> LinearAxesMaxVelocity { get; }

    IValueObject<double> RotationalAxesMaxVelocity { get; }
  }
}
