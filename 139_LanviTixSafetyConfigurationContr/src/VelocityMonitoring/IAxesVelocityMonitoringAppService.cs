/*
 * Per-controller service for axis velocity limits. Both limits are read as one DTO, the linear or
 * rotational maximum is set alone, and ResetToDefault restores defaults; each limit has a change
 * event.
 */
namespace LanviTix.SafetyConfiguration.Contracts.VelocityMonitoring
{
  using System;

  public interface IAxesVelocityMonitoringAppService
  {
    event EventHandler<AxisVelocityEventArgs> LinearAxesMaxVelocityChanged;
    event EventHandler<AxisVelocityEventArgs> RotationalAxesMaxVelocityChanged;
    IAxesVelocityDto GetAxesVelocityDto(string controllerId);
    void ResetToDefault(string controllerId);
    void SetLinearAxesMaxVelocity(double velocity, string controllerId);
    void SetRotationalAxesMaxVelocity(double velocity, string controllerId);
  }
}
