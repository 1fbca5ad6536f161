using System;

namespace LanviTix.SafetyConfiguration.Contracts.AxisMonitoring
{
    /// <summary>
    /// IsSatisfiedBy and ToFunc must agree, so that both calling styles select the same axes.
    /// </summary>
    public interface IAxisMonitoringAxisFilter
    {
        /// <summary>
        /// Checks if a given axis is satisfying the filter's condition
        /// </summary>
        /// <param name="candidate">The axis to be checked</param>
        /// <returns>True if the axis is satisfying the filter's condition</returns>
        bool IsSatisfiedBy(IAxisMonitoringAxisDto candidate);

        /// <summary>
        /// Transforms from IAxisMonitoringAxisFilter to Func type
        /// </summary>
        /// <returns>Func predicate of the filter</returns>
        Func<IAxisMonitoringAxisDto, bool> ToFunc();
    }
}
