/*
 * Contract for one monitoring on/off flag per controller; SetMonitoringState takes the controller
 * id first, unlike the other setters in this library.
 */
using System;

namespace LanviTix.SafetyConfiguration.Contracts.SafeMonitoring
{
    public interface ISafeMonitoringAppService
    {
        event EventHandler<SafeMonitoringEventArgs> MonitoringChanged;

        bool GetMonitoringState(string controllerId);

        void ResetToDefault(string controllerId);

        void SetMonitoringState(string controllerId, bool isMonitored);
    }
}
