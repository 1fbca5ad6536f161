/*
 * Filter that accepts an axis when the stop group number fixed at construction appears among the
 * axis's monitored safety stop groups; AxisFilter.StopGroup creates it.
 */
using System;
using System.Linq;
using LanviTix.SafetyConfiguration.Contracts.AxisMonitoring;

namespace LanviTix.SafetyConfiguration.UI.AxisMonitoring
{
    class StopGroupMonitoredMonitoringAxisFilter : CompositeAxisMonitoringAxisFilter
    {
        private readonly uint groupNumber;

        public StopGroupMonitoredMonitoringAxisFilter(uint groupNumber)
        {
            this.groupNumber = groupNumber;
        }

        public override Func<IAxisMonitoringAxisDto, bool> ToFunc()
        {
            return candidate => candidate.MonitoredSafetyStopAxisGroups.Contains(groupNumber);
        }
    }
}
