/*
 * Cartesian space service plus a SafetyOptionsChanged event and a per-controller EvaluateOption
 * check.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring
{
  using System;
  using LanviTix.SafetyConfiguration.Contracts.OptionHandling;

  public interface ISpaceMonitoringCartesianAppServiceOptionProxy : ISpaceMonitoringCartesianAppService
  {
    event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;
    bool EvaluateOption(string controllerId);
  }
}
