/*
 * Per-controller service for Cartesian velocity monitoring. The DTO returns all four settings
 * together, while each setting has its own setter and its own CartesianVelocityEventArgs event.
 * ResetToDefault takes only the controller id.
 */
namespace LanviTix.SafetyConfiguration.Contracts.VelocityMonitoring
{
  using System;

  public interface ICartesianVelocityMonitoringAppService
  {
    event EventHandler<CartesianVelocityEventArgs> CartesianMaxVelocityChanged;
    event EventHandler<CartesianVelocityEventArgs> CartesianMonitoringChanged;
    event EventHandler<CartesianVelocityEventArgs> CartesianReducedVelocityChanged;
    event EventHandler<CartesianVelocityEventArgs> CartesianReducedVelocityT1Changed;
    ICartesianVelocityDto GetCartesianVelocityDto(string controllerId);
    void ResetToDefault(string controllerId);
    void SetCartesianMaxVelocity(double velocity, string controllerId);
    void SetCartesianMonitoring(bool monitoringEnabled, string controllerId);
    void SetCartesianReducedVelocity(double velocity, string controllerId);
    void SetCartesianReducedVelocityT1(double velocity, string controllerId);
  }
}
