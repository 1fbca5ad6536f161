/*
 * Base for axis filters that derive their test from a predicate: subclasses supply ToFunc,
 * IsSatisfiedBy runs that predicate on one axis, and And chains this filter with another.
 */
using System;
using LanviTix.SafetyConfiguration.Contracts.AxisMonitoring;

namespace LanviTix.SafetyConfiguration.UI.AxisMonitoring
{
    public abstract class CompositeAxisMonitoringAxisFilter : IAxisMonitoringAxisFilter
    {
        public bool IsSatisfiedBy(IAxisMonitoringAxisDto candidate)
        {
            return this.ToFunc()(candidate);
        }
        public abstract Func<IAxisMonitoringAxisDto, bool> ToFunc();
        public IAxisMonitoringAxisFilter And(IAxisMonitoringAxisFilter other)
        {
            return new AndAxisMonitoringAxisFilter(this, other);
        }
    }
}
