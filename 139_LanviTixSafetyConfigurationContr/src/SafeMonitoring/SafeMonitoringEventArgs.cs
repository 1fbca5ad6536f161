using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using System;

namespace LanviTix.SafetyConfiguration.Contracts.SafeMonitoring
{
  /// <summary>
  /// Event arguments for event that is raised when things related to <see cref="ISafeMonitoring"/> have changed.
  /// </summary>
  public class SafeMonitoringEventArgs : EventArgs
  {
    /// <summary>
    /// Creates a new instance of <see cref="SafeMonitoringEventArgs"/>.
    /// </summary>
    /// <param name="controllerId">Number of the controller network where <see cref="ISafeMonitoring"/> data has changed.</param>
    /// <param name="newMonitoringState">New monitoring state after <see cref="ISafeMonitoring"/> data has changed.</param>
    public SafeMonitoringEventArgs(string controllerId, bool newMonitoringState)
    {
      // Both values are fixed at construction, so a handler sees the state as it was when the
      // event was raised.
      ControllerId = controllerId;
      NewMonitoringState = newMonitoringState;
    }

    /// <summary>
    /// Number of the controller network where <c>"SafeMonitoring / SafeMonitoringMandatory"</c> has changed.
    /// </summary>
    /// <remarks>
    /// The first chain for example has the id "Chain_0".
    /// </remarks>
    public string ControllerId { get; }

    /// <summary>
    /// New monitoring state after <c>"SafeMonitoring / SafeMonitoringMandatory"</c> has changed.
    /// </summary>
    public bool NewMonitoringState { get; }
  }
}
