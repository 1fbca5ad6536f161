/*
 * Sphere service extended with a SafetyOptionsChanged event and a per-controller EvaluateOption
 * check.
 */
namespace LanviTix.SafetyConfiguration.Contracts.ToolMonitoring
{
  using System;
  using LanviTix.SafetyConfiguration.Contracts.OptionHandling;

  public interface IToolMonitoringSpheresAppServiceOptionProxy : IToolMonitoringSpheresAppService
  {
    event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;
    bool EvaluateOption(string controllerId);
  }
}
