/*
 * General settings of one space: activation, protected flag, range type, name and number.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring
{
  using LanviTix.SafetyConfiguration.Contracts.Enums;

  public interface ISafetySpaceDto
  {
    SpaceActivation Activation { get; }

    bool IsProtectedSpace { get; }

    SpaceRangeType RangeType { get; }
    string SpaceName { get; }

    uint SpaceNumber { get; }
  }
}
