using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Pairs the query for an axis's permitted range with switching monitoring on or off for that
    /// same axis.
    /// </summary>
    public interface IAxisMonitoredSetter
    {
        /// <summary>
        /// Get the permitted Axis range for a given <see cref="ISafetyAxis"/>.
        /// </summary>
        /// <param name="axisRef">The axisReference</param>
        /// <returns>An instance of <see cref="ISingleAxisRange"/></returns>
        ISingleAxisRange GetAxisRange(ISafetyAxis axisRef);

        /// <summary>
        /// Sets an Axis to monitored.
        /// </summary>
        /// <param name="axis">The axis to change</param>
        /// <param name="value">Whether the axis is monitored</param>
        void SetAxisAsMonitored(ISafetyAxis axis, bool value);
    }
}
