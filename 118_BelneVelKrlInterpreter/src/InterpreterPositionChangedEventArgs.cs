using System;

namespace BelneVel.KrlInterpreter
{
  /// <summary>
  /// Provides data for the position changed event.
  /// </summary>
  public class InterpreterPositionChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Line is set once here and cannot change afterwards.
    /// </summary>
    public InterpreterPositionChangedEventArgs(int line)
    {
      Line = line;
    }

    /// <summary>
    /// The new line.
    /// </summary>
    public int Line { get; private set; }
  }
}
