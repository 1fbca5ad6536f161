using System.Collections.Generic;

namespace BelneVel.Common.ApplicationServices.LockState {
  /// <summary>
  /// Service interface responsible for manging states and exposing them to the system.
  /// </summary>
  public interface ILockStateProvider {
    /// <summary>
    /// Gets an enumeration of all lock states currently known and registered
    /// </summary>
    IEnumerable<ILockState> KnownLockStates { get; }

    bool IsLockStateKnown(string name);

    /// <summary>
    /// With createIfUnknown false, check IsLockStateKnown first.
    /// </summary>
    ILockState GetLockState(string name, bool createIfUnknown);

    bool IsAnyLocked { get; }

    /// <summary>
    /// All names travel in one string rather than a collection.
    /// </summary>
    void LockMultipleStates(string names, bool createIfUnknown);

    void UnlockMultipleStates(string names);

    void ForceUnlockAll(bool notify);
  }
}
