using System;

namespace BelneVel.Common.ApplicationServices.GlobalState {
  /// <summary>
  /// Interface used as common access mechanism to state values
  /// </summary>
  public interface IGlobalState {
    /// <summary>
    /// Setate name
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Gets the current state value
    /// </summary>
    object Value { get; }

    /// <summary>
    /// Event raised when the overall value of a state changes
    /// </summary>
    event EventHandler ValueChanged;
  }
}
