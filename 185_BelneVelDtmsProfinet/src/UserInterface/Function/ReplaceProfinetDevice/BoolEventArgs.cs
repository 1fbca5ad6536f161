/*
 * Event arguments that carry one settable boolean value to handlers.
 */
using System;

namespace BelneVel.Dtms.Profinet.UserInterface.Function.ReplaceProfinetDevice
{
  public class BoolEventArgs : EventArgs
  {
    public bool Value { get; set; }
  }
}
