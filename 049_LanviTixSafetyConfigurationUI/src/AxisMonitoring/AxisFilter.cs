/*
 * Factory for axis filters: StopGroup returns a composable filter that matches axes monitored in
 * the given stop group.
 */
using LanviTix.SafetyConfiguration.Contracts.AxisMonitoring;

namespace LanviTix.SafetyConfiguration.UI.AxisMonitoring
{
    public static class AxisFilter
    {
        public static CompositeAxisMonitoringAxisFilter StopGroup(uint groupNumber)
        {
            return new StopGroupMonitoredMonitoringAxisFilter(groupNumber);
        }
    }
}
