using System;

namespace LanviTix.SafetyPlc
{
    /// <summary>
    /// Provides data for the ControllerChanged events.<br />
    /// </summary>
    public class ControllerChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The id is the controller's domain object path as produced by the device controller
        /// provider.
        /// </summary>
        public ControllerChangedEventArgs(string controllerId)
        {
            this.ControllerId = controllerId;
        }

        /// <summary>
        /// Gets the Id of the new or removed controller.
        /// </summary>
        public string ControllerId { get; }
    }
}
