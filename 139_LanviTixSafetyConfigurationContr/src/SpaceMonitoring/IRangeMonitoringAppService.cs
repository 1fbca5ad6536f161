/*
 * Application service contract for axis-specific range monitoring. Every member takes a controller
 * id, and most also take a space number and an axis id. Callers list the monitored axis ranges of
 * a space, read single ranges and monitoring flags, set lower and upper limits and monitoring, and
 * reset one axis-specific space or all of them.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring
{
  using System;
  using System.Collections.Generic;

  public interface IRangeMonitoringAppService
  {
    /// <summary>
    /// Three SpaceRangeEventArgs events cover lower-limit, upper-limit and monitoring changes, one
    /// for each setter below.
    /// </summary>
    event EventHandler<SpaceRangeEventArgs> AxisRangeLowerLimitChanged;
    event EventHandler<SpaceRangeEventArgs> AxisRangeMonitoringChanged;
    event EventHandler<SpaceRangeEventArgs> AxisRangeUpperLimitChanged;
    IEnumerable<IAxisRangeDto> GetAllMonitoredAxisRangeDtos(uint spaceNumber, string controllerId);
    IAxisRangeDto GetAxisRangeDto(uint axisId, uint spaceNumber, string controllerId);
    bool GetIsAxisMonitored(uint axisId, uint spaceNumber, string controllerId);
    void ResetAllAxisSpecificSpaces(string controllerId);
    void ResetAxisSpecificSpace(uint spaceNumber, string controllerId);
    void SetAxisRangeLowerLimit(double lowerLimit, uint axisId, uint spaceNumber, string controllerId);
    void SetAxisRangeMonitored(bool activation, uint axisId, uint spaceNumber, string controllerId);
    void SetAxisRangeUpperLimit(double upperLimit, uint axisId, uint spaceNumber, string controllerId);
  }
}
