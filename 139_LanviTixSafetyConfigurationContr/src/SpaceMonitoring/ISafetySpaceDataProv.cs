/*
 * Gives per-controller access to the raw safety space data and to the enumerable of monitoring
 * spaces.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring
{
  using System.Collections.Generic;
  using BelneVel.Interfaces.Safety;

  public interface ISafetySpaceDataProv
  {
    ISafetySpaceData GetSpaceData(string controllerId);

    IEnumerable<ISafetyMonitoringSpace> GetSpaces(string controllerId);
  }
}
