/*
 * Position of a Cartesian space origin as X, Y and Z value objects, tagged with its reference
 * system and space number.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring
{
  using LanviTix.SafetyConfiguration.Contracts.Enums;

  public interface ISafetySpaceCartesianOriginPositionDto
  {
    IValueObject<double> OriginX { get; }

    IValueObject<double> OriginY { get; }

    IValueObject<double> OriginZ { get; }

    SpaceReferenceSystem ReferenceSystem { get; }

    uint SpaceNumber { get; }
  }
}
