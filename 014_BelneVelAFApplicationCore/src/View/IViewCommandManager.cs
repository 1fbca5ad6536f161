/*
 * Pairs a StateChanged event with InvalidateState for signalling command-state changes.
 */
using JetBrains.Annotations;
using System;

namespace BelneVel.AFApplicationCore.View
{
  public interface IViewCommandManager
  {
    [CanBeNull]
    event EventHandler<EventArgs> StateChanged;

    void InvalidateState();
  }
}
