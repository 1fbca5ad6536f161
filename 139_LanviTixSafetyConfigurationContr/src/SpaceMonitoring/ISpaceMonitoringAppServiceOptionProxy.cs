/*
 * Space monitoring service extended with a SafetyOptionsChanged event, a per-controller option
 * check, and a separate check for Cartesian spaces.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring
{
  using System;
  using LanviTix.SafetyConfiguration.Contracts.OptionHandling;

  public interface ISpaceMonitoringAppServiceOptionProxy : ISpaceMonitoringAppService
  {
    event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;
    bool EvaluateOption(string controllerId);

    bool EvaluateOptionForCartesianSpaces(string controllerId);
  }
}
