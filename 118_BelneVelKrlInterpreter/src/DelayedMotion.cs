using System;
using BelneVel.KrlInterpreter.MotionExecution.Commands;


namespace BelneVel.KrlInterpreter
{
  /// <summary>
  /// Represents a motion to execute and the time remaining for the motion.
  /// </summary>
  public class DelayedMotion
  {
    /// <summary>
    /// A fresh motion starts with its whole duration left; RemainingTime only shrinks when a
    /// running delay is cancelled.
    /// </summary>
    public DelayedMotion( IMotionCommand command, TimeSpan totalTime )
    {
      Command       = command;
      TotalTime     = totalTime;
      RemainingTime = totalTime;
    }

    public TimeSpan TotalTime { get; }
    public IMotionCommand Command { get; }
    public TimeSpan RemainingTime { get; internal set; }
  }
}
