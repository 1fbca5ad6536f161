using System;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter
{
  /// <summary>
  /// KRL interpreter type
  /// </summary>
  public enum InterpreterType
  {
    /// <summary>
    /// KRL $Robot interpreter type
    /// </summary>
    Robot,

    /// <summary>
    /// KRL $Submit interpreter type
    /// </summary>
    Submit1,

    /// <summary>
    /// KRL EXT $Submit interpreter type
    /// </summary>
    Submit2,
    /// <summary>
    /// KRL EXT $Submit interpreter type
    /// </summary>
    Submit3,
    /// <summary>
    /// KRL EXT $Submit interpreter type
    /// </summary>
    Submit4,
    /// <summary>
    /// KRL EXT $Submit interpreter type
    /// </summary>
    Submit5,
    /// <summary>
    /// KRL EXT $Submit interpreter type
    /// </summary>
    Submit6,
    /// <summary>
    /// KRL EXT $Submit interpreter type
    /// </summary>
    Submit7,
    /// <summary>
    /// KRL EXT $Submit interpreter type
    /// </summary>
    Submit8,

    // Names of the other version: Default, MainInterpreter for Robot; Submit, SubmitInterpreter for
    // Submit1; the extended submit interpreters 1 to 7 for Submit2 to Submit8.
    Default = Robot,
    MainInterpreter = Robot,
    Submit = Submit1,
    SubmitInterpreter = Submit1,
    ExtendedSubmitInterpreter1 = Submit2,
    ExtendedSubmitInterpreter2 = Submit3,
    ExtendedSubmitInterpreter3 = Submit4,
    ExtendedSubmitInterpreter4 = Submit5,
    ExtendedSubmitInterpreter5 = Submit6,
    ExtendedSubmitInterpreter6 = Submit7,
    ExtendedSubmitInterpreter7 = Submit8,
    // Name of the programming add-on (080): the robot interpreter, as opposed to the submits.
    Normal = Robot,
    // Name of the motion simulation (183): the robot interpreter as run by this (C#) interpreter.
    CSharp = Robot,
  }

  /// <summary>
  /// Extensions methods for <see cref="InterpreterType"/>.
  /// </summary>
  public static class InterpreterTypeExtensions
  {
    /// <summary>
    /// Gets the name of the interpreter as defined in the KRL language.
    /// </summary>
    /// <param name="type">Interpreter type</param>
    /// <returns>Interpreter type name starting with #</returns>
    public static string GetName(this InterpreterType type)
    {
      // Submit1 maps to #S_INT; Submit2 to Submit8 map to #EXT_S_INT1 to #EXT_S_INT7, one below
      // their own number.
      switch (type)
      {
        case InterpreterType.Robot:
          return "#R_INT";

        case InterpreterType.Submit1:
          return "#S_INT";

        case InterpreterType.Submit2:
          return "#EXT_S_INT1";
        case InterpreterType.Submit3:
          return "#EXT_S_INT2";
        case InterpreterType.Submit4:
          return "#EXT_S_INT3";
        case InterpreterType.Submit5:
          return "#EXT_S_INT4";
        case InterpreterType.Submit6:
          return "#EXT_S_INT5";
        case InterpreterType.Submit7:
          return "#EXT_S_INT6";
        case InterpreterType.Submit8:
          return "#EXT_S_INT7";

        default:
          // Values outside the declared members throw.
          throw new ArgumentOutOfRangeException(nameof(type));
      }
    }

    /// <summary>
    /// Gets the name of the interpreter as defined in the KRL language.
    /// </summary>
    /// <param name="type">Interpreter type</param>
    /// <returns>Interpreter type name starting with #</returns>
    public static EnumValue GetNameEnum(this InterpreterType type)
    {
      // The leading '#' is stripped, e.g. Robot gives R_INT.
      return new EnumValue( type.GetName().Remove( 0, 1 ) );
    }
  }
}
