/*
 * Adds to the axis monitoring service the SafetyOptionsChanged event type that
 * ISafetyOptionProvider also declares, and three per-controller bool checks for installed options.
 */
using System;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;

namespace LanviTix.SafetyConfiguration.Contracts.AxisMonitoring
{
    public interface IAxisMonitoringAppServiceOptionProxy : IAxisMonitoringAppService
    {
        event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;

        bool IsSopInstalled(string controllerId);

        bool IsSsbOrSopInstalled(string controllerId);

        bool IsSvmOrSopInstalled(string controllerId);
    }
}
