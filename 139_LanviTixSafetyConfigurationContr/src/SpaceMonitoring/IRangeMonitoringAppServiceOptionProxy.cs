/*
 * Extends the range monitoring service with a per-controller EvaluateOption check and a
 * SafetyOptionsChanged event.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring
{
  using System;
  using LanviTix.SafetyConfiguration.Contracts.OptionHandling;

  public interface IRangeMonitoringAppServiceOptionProxy : IRangeMonitoringAppService
  {
    event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;
    bool EvaluateOption(string controllerId);
  }
}
