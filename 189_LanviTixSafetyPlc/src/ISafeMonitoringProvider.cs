/*
 * Publishes one event whenever a controller's safe monitoring is switched on or off.
 */
using System;

namespace LanviTix.SafetyPlc
{
    public interface ISafeMonitoringProvider
    {
        event EventHandler<SafeMonitoringStateChangedEventArgs> SafeMonitoringStateChanged;
    }
}
