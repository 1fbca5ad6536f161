using System;

namespace LanviTix.SafetyPlc
{
    /// <summary>
    /// Provides data for the SafeMonitoringStateChanged events.<br />
    /// </summary>
    public class SafeMonitoringStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// safeMonState is true when safe monitoring is on for the controller.
        /// </summary>
        public SafeMonitoringStateChangedEventArgs(string controllerId, bool safeMonState)
        {
            this.ControllerId = controllerId;
            this.SafeMonState = safeMonState;
        }

        /// <summary>
        /// Gets the Id of the controller.
        /// </summary>
        public string ControllerId { get; }

        /// <summary>
        /// Gets the new SafeMonitoring state.
        /// </summary>
        public bool SafeMonState { get; }
    }
}
