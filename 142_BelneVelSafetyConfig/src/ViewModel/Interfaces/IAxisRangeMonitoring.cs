using BelneVel.CoreUtil.Attributes;
using BelneVel.Interfaces.Safety;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// This delegate defines an event handler for axis monitoring state changes.
    /// </summary>
    /// <param name="args">axis monitoring changed event arguments</param>
    [ExcludeFromAutomaticTest]
    public delegate void AxisMonitoringStateChangedEventHandler(AxisMonitoringChangedEventArgs args);

    /// <summary>
    /// A service which provides methods for accessing axis range monitoring (axis monitoring) parameters 
    /// from safety parameters, like axis coordinate min-max ranges.<br/>
    /// This interface defines the public contract for classes which provide access to the axis monitoring
    /// subsection of the safety parameters data.<br/>
    /// <b>Caution:</b>Changes to this interface - base interface only - may be overwritten
    /// by a build process. This interface shall be revised and did not conform to the current 
    /// framework design rules.
    /// </summary>
    public interface IAxisRangeMonitoring
    {
        /// <summary>
        /// The handler gets only the event args and no sender, so subscribers must read the
        /// affected axis from the args. The event keeps each handler's target alive for as long as
        /// the publisher lives, so unsubscribe when done.
        /// </summary>
        event AxisMonitoringStateChangedEventHandler AxisMonitoringChanged;

        /// <summary>
        /// Gets the range of the specified axis <paramref name="axisRef"/>.
        /// </summary>
        /// <param name="axisRef">the axis reference</param>
        /// <returns>axis monitoring ranges</returns>
        ISingleAxisRange GetAxisRange(ISafetyAxis axisRef);

        /// <summary>
        /// Gets the range of the specified axis <paramref name="axisIndex"/>.
        /// </summary>
        /// <param name="axisIndex">the axis reference</param>
        /// <returns>axis monitoring ranges</returns>
        ISingleAxisRange GetAxisRange(uint axisIndex);

        /// <summary>
        /// Gets the info whether the specified axis <paramref name="axisIndex"/> is monitored.
        /// </summary>
        /// <param name="axisIndex">the axis index</param>
        /// <returns>indicator whether axes is monitored</returns>
        bool GetIsAxisMonitored(uint axisIndex);

        /// <summary>
        /// Sets the specified axis <paramref name="axis"/> as monitored.
        /// </summary>
        /// <param name="axis">the axis</param>
        /// <param name="value">the switch</param>
        void SetAxisAsMonitored(ISafetyAxis axis, bool value);
    }
}
