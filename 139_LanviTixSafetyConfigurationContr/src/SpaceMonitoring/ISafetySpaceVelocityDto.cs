/*
 * Maximum velocity of one space as a value object, paired with its SpaceVMaxValidIf setting.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring
{
  using LanviTix.SafetyConfiguration.Contracts.Enums;

  public interface ISafetySpaceVelocityDto
  {
    IValueObject<double> MaximumVelocity { get; }

    SpaceVMaxValidIf MaximumVelocityValidIf { get; }

    uint SpaceNumber { get; }
  }
}
