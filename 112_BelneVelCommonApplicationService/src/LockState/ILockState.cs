using System;

namespace BelneVel.Common.ApplicationServices.LockState {
  /// <summary>
  /// Interface for access to lock state objects managed by Lock state manager
  /// </summary>
  public interface ILockState {
    string Name { get; }

    void Lock();

    void Unlock();

    bool IsLocked { get; }

    /// <summary>
    /// Plain EventHandler; read IsLocked in the handler for the new state.
    /// </summary>
    event EventHandler LockStateChanged;
  }
}
