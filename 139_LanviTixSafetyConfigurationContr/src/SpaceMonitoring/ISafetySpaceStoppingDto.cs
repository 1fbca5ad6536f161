/*
 * Stop behaviour flags for one space, identified by its space number.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring
{
  public interface ISafetySpaceStoppingDto
  {
    uint SpaceNumber { get; }

    bool StopAtBoundaries { get; }

    bool StopIfMasteringTestNotYetDone { get; }
  }
}
