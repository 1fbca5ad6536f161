using System;

namespace BelneVel.Debugging
{
  /// <summary>
  /// Event arguments class for events associated with a specific interpreter instance.
  /// </summary>
  public class InterpreterEventArgs : EventArgs
  {
    /// <summary>
    /// Constructor of class <see cref="InterpreterEventArgs"/>.
    /// </summary>
    public InterpreterEventArgs()
    {
    }

    /// <summary>
    /// Constructor of class <see cref="InterpreterEventArgs"/> to initialize a instance with a specific instance.
    /// </summary>
    /// <param name="interpreter">Specifies the particular <see cref="IInterpreter"/> instance.</param>
    public InterpreterEventArgs(IInterpreter interpreter)
    {
      // The interpreter may also be set later through the public setter, so it may be null when
      // the parameterless constructor was used.
      Interpreter = interpreter;
    }

    /// <summary>
    /// Gets the particular <see cref="IInterpreter"/> instance.
    /// </summary>
    public IInterpreter Interpreter { get; set; }
  }
}
