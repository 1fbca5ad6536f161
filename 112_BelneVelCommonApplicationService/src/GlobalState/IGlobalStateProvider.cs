using System;
using System.Collections.Generic;

namespace BelneVel.Common.ApplicationServices.GlobalState {
  /// <summary>
  /// Interface class that provide access to the list of currently known global states
  /// </summary>
  /// <remarks>
  /// States are used to indicate some overall condition used by implementations of the system to:
  /// * communicate and share internal state information (such as menu folders, which determine their own state dynamically or UserKeyBar implementations)  
  /// * provide information for GUI display purposes (such as ASI, system hardware states, etc.)
  /// </remarks>
  public interface IGlobalStateProvider {
    IEnumerable<IGlobalState> KnownStates { get; }

    bool IsStateKnown(string name);

    /// <summary>
    /// throwIfNotProvided picks whether an unknown name throws; with false, check IsStateKnown
    /// first or test the result.
    /// </summary>
    IGlobalState GetState(string name, bool throwIfNotProvided);

    event EventHandler<RequestingStateOwnerEventArgs> RequestingStateOwner;

    /// <summary>
    /// Provider-wide counterpart to the per-state IGlobalState.ValueChanged event.
    /// </summary>
    event EventHandler<GlobalStateChangedEventArgs> GlobalStateChanged;
  }
}
