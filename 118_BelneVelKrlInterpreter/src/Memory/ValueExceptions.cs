using System;
using BelneVel.Krl2;

namespace BelneVel.KrlInterpreter.Memory
{
  /// <summary>
  /// Die Ausnahme, die beim Zuweisen/Prüfen eines inkompatiblen Datentyp ausgelöst wird.
  /// </summary>
  public class IncompatibleDataTypeException : MemoryException
  {
    public IncompatibleDataTypeException(string message)
      : base(message)
    {
    }
  }

  /// <summary>
  /// Die Ausnahme, die ausgelöst wird, wenn der Index einer Array-Variable oder Matrix ungültig ist.
  /// </summary>
  public class IndexNotInitializedException : Exception
  {
    /// <summary>
    /// The indices are kept in the order given, one per dimension; a call without arguments gives
    /// an empty array.
    /// </summary>
    public IndexNotInitializedException(params int[] indices)
    {
      this.Indices = indices;
    }

    /// <summary>
    /// Gibt die Indizes an, an denen der fehler aufgetreten ist.
    /// </summary>
    public int[] Indices { get; }
  }

  /// <summary>
  /// Die Ausnahme, die ausgelöst wird, wenn versucht wird, an einer Indexstelle, die durch eine
  /// Zuweisungsanweisung initialisiert wurde, erneut zuzuweisen.
  /// </summary>
  public class IndexReadonlyException : Exception
  {
    /// <summary>
    /// Raised on a second assignment to an index that was initialised by an assignment statement;
    /// Indices names the affected position.
    /// </summary>
    public IndexReadonlyException(params int[] indices)
    {
      this.Indices = indices;
    }

    /// <summary>
    /// Gibt die Indizes an, an denen der Fehler aufgetreten ist.
    /// </summary>
    public int[] Indices { get; }
  }

  public class InvalidAssignmentException : MemoryException
  {
    /// <summary>
    /// The message comes from the interpreter's error catalogue and does not use free text.
    /// </summary>
    public InvalidAssignmentException(string variableName)
      : base(InterpreterError.InvalidAssignment(variableName))
    {
    }
  }

  public class InvalidVariableTypeException : MemoryException
  {
    public InvalidVariableTypeException(InterpreterError error)
      : base(error)
    {
    }

    public InvalidVariableTypeException(InterpreterError error, Exception innerException)
      : base(error, innerException)
    {
    }
  }
}
