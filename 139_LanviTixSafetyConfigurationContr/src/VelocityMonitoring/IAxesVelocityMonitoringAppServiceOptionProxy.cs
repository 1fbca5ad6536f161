/*
 * Axis velocity service extended with a SafetyOptionsChanged event and a per-controller
 * EvaluateOption check.
 */
namespace LanviTix.SafetyConfiguration.Contracts.VelocityMonitoring
{
  using System;
  using LanviTix.SafetyConfiguration.Contracts.OptionHandling;

  public interface IAxesVelocityMonitoringAppServiceOptionProxy : IAxesVelocityMonitoringAppService
  {
    event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;
    bool EvaluateOption(string controllerId);
  }
}
