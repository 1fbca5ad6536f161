/*
 * Tool service with a SafetyOptionsChanged event and option checks per controller and per tool
 * number.
 */
namespace LanviTix.SafetyConfiguration.Contracts.ToolMonitoring
{
  using System;
  using LanviTix.SafetyConfiguration.Contracts.OptionHandling;

  public interface IToolMonitoringAppServiceOptionProxy : IToolMonitoringAppService
  {
    event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;
    bool EvaluateOption(string controllerId);

    bool EvaluateOption(uint toolNumber, string controllerId);
  }
}
