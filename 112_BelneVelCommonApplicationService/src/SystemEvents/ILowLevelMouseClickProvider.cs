/*
 * Source of low-level mouse click events, each delivered with LowLevelMouseClickEventArgs.
 */
using System;

namespace BelneVel.Common.ApplicationServices.SystemEvents {
  public interface ILowLevelMouseClickProvider {
    event EventHandler<LowLevelMouseClickEventArgs> LowLevelMouseClick;
  }
}
