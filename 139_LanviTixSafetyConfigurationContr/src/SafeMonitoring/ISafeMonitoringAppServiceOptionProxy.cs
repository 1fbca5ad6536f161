/*
 * Adds ISafetyOptionProvider's SafetyOptionsChanged event type and a per-controller EvaluateOption
 * check to the safe monitoring service.
 */
using System;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;

namespace LanviTix.SafetyConfiguration.Contracts.SafeMonitoring
{
    public interface ISafeMonitoringAppServiceOptionProxy : ISafeMonitoringAppService
    {
        event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;

        bool EvaluateOption(string controllerId);
    }
}
