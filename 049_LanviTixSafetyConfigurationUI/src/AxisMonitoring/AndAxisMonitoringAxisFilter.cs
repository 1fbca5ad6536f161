/*
 * Combines two axis filters into one that accepts an axis only when both accept it;
 * CompositeAxisMonitoringAxisFilter.And creates it, and ToFunc builds the combined predicate.
 */
using System;
using LanviTix.SafetyConfiguration.Contracts.AxisMonitoring;

namespace LanviTix.SafetyConfiguration.UI.AxisMonitoring
{
    public class AndAxisMonitoringAxisFilter : CompositeAxisMonitoringAxisFilter
    {
        private readonly IAxisMonitoringAxisFilter filter1;
        private readonly IAxisMonitoringAxisFilter filter2;

        public AndAxisMonitoringAxisFilter(IAxisMonitoringAxisFilter filter1, IAxisMonitoringAxisFilter filter2)
        {
            this.filter1 = filter1;
            this.filter2 = filter2;
        }

        public override Func<IAxisMonitoringAxisDto, bool> ToFunc()
        {
            // The && short-circuits, so filter2 is not run for candidates that filter1 rejects.
            return (candidate) => this.filter1.ToFunc()(candidate) && this.filter2.ToFunc()(candidate);
        }
    }
}
