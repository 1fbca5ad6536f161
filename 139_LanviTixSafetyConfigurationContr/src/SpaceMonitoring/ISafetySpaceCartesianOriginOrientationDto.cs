/*
 * Orientation of a Cartesian space origin as the value objects A, B and C, tagged with its
 * reference system and space number.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring
{
  using LanviTix.SafetyConfiguration.Contracts.Enums;

  public interface ISafetySpaceCartesianOriginOrientationDto
  {
    IValueObject<double> OriginA { get; }

    IValueObject<double> OriginB { get; }

    IValueObject<double> OriginC { get; }

    SpaceReferenceSystem ReferenceSystem { get; }

    uint SpaceNumber { get; }
  }
}
