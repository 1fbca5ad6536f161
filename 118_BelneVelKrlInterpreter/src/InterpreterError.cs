/*
 * Builds the interpreter's error values, each pairing an ErrorType with a message text taken from
 * the Resources class. Errors with fixed text are exposed as static properties, each holding a
 * single instance created once. Errors that depend on context come from static factory methods
 * that use string.Format to fill names, indices, limits or positions into the resource text. For a
 * type object, a private helper reads its name, module and source position to build the message.
 */
using System;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Properties;
using Resources = BelneVel.KrlInterpreter.Properties.Resources;

namespace BelneVel.KrlInterpreter
{
  /// <summary>
  /// Represents a krl specific interpreter error.
  /// </summary>
  public class InterpreterError
  {
    #region  public Properties

    /// <summary>
    /// The message is required and a null message throws ArgumentNullException, while errorType is
    /// stored as given.
    /// </summary>
    public InterpreterError(ErrorType errorType, string message)
    {
      ErrorType = errorType;
      Message   = message ?? throw new ArgumentNullException(nameof(message));
    }

    public ErrorType ErrorType { get; set; }
    public string Message { get; set; }

    /// <summary>
    /// Each static error property holds one shared instance, created once when the type is first
    /// used; because ErrorType and Message have setters, changing such an instance changes it for
    /// every caller that reads the property.
    /// </summary>
    public static InterpreterError AssertionFailed { get; } =
      new InterpreterError(ErrorType.AssertionFailed, Resources.AssertionFailed);

    public static InterpreterError DivisionByZero { get; } =
      new InterpreterError(ErrorType.DivisionByZero, Resources.DivisionByZero);

    #endregion
    #region Public methods

    /// <summary>
    /// The indices are joined with commas and no spaces: for array name A and indices 2 and 3 the
    /// second format argument is "2,3", and with no indices it is an empty string.
    /// </summary>
    public static InterpreterError ArrayIndexNotInitialized(string arrayName, params int[] indices)
    {
      return new InterpreterError(
        ErrorType.VariableNotInitialized,
        string.Format(
          Resources.ArrayIndexNotInitialized,
          arrayName,
          string.Join(",", indices)));
    }

    /// <summary>
    /// Formats the component name into the resource text and reports it with the
    /// VariableNotInitialized error type.
    /// </summary>
    public static InterpreterError ComponentNotInitialized(string componentName)
    {
      return new InterpreterError(
        ErrorType.VariableNotInitialized,
        string.Format(Resources.ComponentNotInitialized, componentName));
    }

    public static InterpreterError DefaultParameterInvalid(string parameterName)
    {
      return new InterpreterError(
        ErrorType.DefaultParameterInvalid,
        string.Format(Resources.DefaultParameterInvalid, parameterName));
    }

    /// <summary>
    /// The function name is the single format argument of the FunctionNotFound resource text.
    /// </summary>
    public static InterpreterError FunctionNotFound(string functionName)
    {
      return new InterpreterError(
        ErrorType.FunctionNotFound,
        string.Format(Resources.FunctionNotFound, functionName));
    }

    /// <summary>
    /// The variable name is the single format argument of the DeclarationOfVariableNotFound
    /// resource text.
    /// </summary>
    public static InterpreterError DeclarationOfVariableNotFound(string variableName)
    {
      return new InterpreterError(
        ErrorType.DeclarationOfVariableNotFound,
        string.Format(
          Resources.DeclarationOfVariableNotFound,
          variableName));
    }

    /// <summary>
    /// Used when a FOR counter is not of integer type; the variable name is the only format
    /// argument.
    /// </summary>
    public static InterpreterError ForCounterVariableIsNotInt(string variableName)
    {
      return new InterpreterError(
        ErrorType.ForCounterVariableIsNotInt,
        string.Format(Resources.ForCounterVariableIsNotInt, variableName));
    }

    /// <summary>
    /// A common error that occurs when the user passes a wrong value to a method or function.
    /// E.g. $OUT[200], when port 201 is defined and 200 is not.
    /// </summary>
    public static InterpreterError InvalidArgument(string variableName)
    {
      // The variable name is the only argument formatted into the InvalidArgument resource text.
      return new InterpreterError( ErrorType.InvalidArgument, string.Format( Resources.InvalidArgument, variableName ) );
    }

    /// <summary>
    /// Only the minimum and maximum are passed to the format string, as format arguments 0 and 1,
    /// both integers.
    /// </summary>
    public static InterpreterError AssignmentValueOutOfRange(string variableName, int minimum, int maximum)
    {
      return new InterpreterError(
        ErrorType.AssignmentValueOutOfRange,
        string.Format(Resources.AssignmentValueOutOfRange, minimum, maximum));
    }

    public static InterpreterError InvalidAssignment(string variableName)
    {
      return new InterpreterError(
        ErrorType.AssignmentValueOutOfRange,
        string.Format(Resources.InvalidAssignment, variableName));
    }

    /// <summary>
    /// Same as the integer overload, but the bounds are formatted as doubles, so they follow the
    /// current culture's number format.
    /// </summary>
    public static InterpreterError AssignmentValueOutOfRange(string variableName, double minimum, double maximum)
    {
      return new InterpreterError(
        ErrorType.AssignmentValueOutOfRange,
        string.Format(Resources.AssignmentValueOutOfRange, minimum, maximum));
    }

    /// <summary>
    /// The interrupt priority is inserted as the single format argument.
    /// </summary>
    public static InterpreterError InvalidInterruptOperation(int priority)
    {
      return new InterpreterError(
        ErrorType.InvalidInterruptOperation,
        string.Format(
          Resources.InvalidInterruptOperation,
          priority));
    }

    public static InterpreterError BrakeNotInInterrupt { get; } =
      new InterpreterError(ErrorType.InvalidInterruptOperation, Resources.BrakeNotInInterrupt);

    /// <summary>
    /// parameterIndex and expectedType become format arguments 0 and 1 of the InvalidTypeConversion
    /// resource text.
    /// </summary>
    public static InterpreterError InvalidTypeConversion(int parameterIndex, string expectedType)
    {
      return new InterpreterError(
        ErrorType.InvalidTypeConversion,
        string.Format(Resources.InvalidTypeConversion, parameterIndex, expectedType));
    }

    /// <summary>
    /// Both the offending string and the allowed maximum length go into the message, in that order.
    /// </summary>
    public static InterpreterError StringToLong(string stringValue, int maximumLength)
    {
      return new InterpreterError(
        ErrorType.StringToLong,
        string.Format(Resources.StringToLong, stringValue, maximumLength));
    }

    public static InterpreterError UndefinedInterrupt(int priority)
    {
      return new InterpreterError(
        ErrorType.UndefinedInterrupt,
        string.Format(Resources.UndefinedInterrupt, priority));
    }

    public static InterpreterError UndefinedFunction(string functionName)
    {
      return new InterpreterError(
        ErrorType.UndefinedFunction,
        string.Format(Resources.UndefinedFunction, functionName));
    }

    /// <summary>
    /// The variable name is the single format argument of the VariableIsReadonly resource text.
    /// </summary>
    public static InterpreterError VariableIsReadonly(string variableName)
    {
      return new InterpreterError(
        ErrorType.VariableIsReadonly,
        string.Format(Resources.VariableIsReadonly, variableName));
    }

    public static InterpreterError VariableNotInitialized(string variableName)
    {
      return new InterpreterError(
        ErrorType.VariableNotInitialized,
        string.Format(Resources.VariableNotInitialized, variableName));
    }

    public static InterpreterError InvalidParameterValue(string parameterName, string value)
    {
      return new InterpreterError(
        ErrorType.VariableNotInitialized,
        string.Format(Resources.InvalidParameterValue, parameterName, value));
    }

    /// <summary>
    /// The workspace index is the only format argument.
    /// </summary>
    public static InterpreterError UndefinedWorkSpace(int workspaceIndex)
    {
      return new InterpreterError(
        ErrorType.UndefinedWorkSpace,
        string.Format(Resources.UndefinedWorkSpace, workspaceIndex));
    }

    /// <summary>
    /// The address string is inserted unchanged as the single format argument.
    /// </summary>
    public static InterpreterError AddressNotAvailable(string address)
    {
      return new InterpreterError(
        ErrorType.AddressNotAvailable,
        string.Format(Resources.AddressNotAvailable, address));
    }

    public static InterpreterError UnknownMotionDriverDevice(string name)
    {
      return new InterpreterError(
        ErrorType.UnknownMotionDriverDevice,
        string.Format(Resources.UnknownMotionDriverDevice, name));
    }

    /// <summary>
    /// Builds the message from the type's own name and source position via
    /// ComputeTypeNotFoundMessage, so a null type throws ArgumentNullException.
    /// </summary>
    public static InterpreterError UnknownType(IKrlDataType unknownType)
    {
      return new InterpreterError(ErrorType.UnknownType, ComputeTypeNotFoundMessage(unknownType));
    }

    /// <summary>
    /// Used when only a type name is known; it takes the UnknownTypeName resource instead of
    /// UnknownType.
    /// </summary>
    public static InterpreterError UnknownType(string typeName)
    {
      return new InterpreterError(ErrorType.UnknownType, string.Format(Resources.UnknownTypeName, typeName));
    }

    public static InterpreterError InvalidFieldIndex { get; } =
      new InterpreterError( ErrorType.InvalidFieldIndex, Resources.InvalidFieldIndex );

    public static InterpreterError Unknown { get; } =
      new InterpreterError(ErrorType.UnknownInterpreterError, Resources.UnknownInterpreterError);

    public static InterpreterError ResumeNotInInterrupt { get; } =
      new InterpreterError(ErrorType.InvalidInterruptOperation, Resources.ResumeNotInInterrupt);

    public static InterpreterError SubmitMotionNotAllowed { get; } =
      new InterpreterError(ErrorType.SubmitMotionNotAllowed, Resources.SubmitMotionNotAllowed);

    public static InterpreterError InvalidProgramStructureForResume { get; } =
      new InterpreterError(ErrorType.InvalidProgramStructureForResume, Resources.InvalidProgramStructureForResume);

    public static InterpreterError ResumeNotAllowedForGlobalInterrupts { get; } =
      new InterpreterError(
        ErrorType.ResumeNotAllowedForGlobalInterrupts,
        Resources.ResumeNotAllowedForGlobalInterrupts);

    public static InterpreterError InvalidLineSelect { get; } =
      new InterpreterError(ErrorType.InvalidLineSelect, Resources.InvalidLineSelect);

    public static InterpreterError InvalidUsageOfTimerLimit { get; } =
      new InterpreterError(ErrorType.InvalidUsageOfTimerLimit, Resources.InvalidUsageOfTimerLimit);

    public static InterpreterError InvalidLineSelectToForStatement { get; } =
      new InterpreterError(ErrorType.InvalidLineSelectToForStatement, Resources.InvalidLineSelectToForStatement);

    public static InterpreterError RobotStopOnlyInSubmit { get; } =
      new InterpreterError(ErrorType.RobotStopOnlyInSubmit, Resources.RobotStopOnlyInSubmit);

    public static InterpreterError InvalidPointData { get; } =
      new InterpreterError(ErrorType.InvalidInterruptOperation, Resources.InvalidPointData);

    public static InterpreterError NotBooleanExpression { get; } =
      new InterpreterError(ErrorType.NotBooleanExpression, Resources.NotBooleanExpression);

    public static InterpreterError SyncFollowedBySplineNotAllowed { get; } = new InterpreterError(
        ErrorType.SyncFollowedBySplineNotAllowed,
        Resources.SyncFollowedBySplineNotAllowed);
    #endregion

    #region Private methods

    /// <summary>
    /// Formats the type's name, module name, line and column as arguments 0 to 3 of the UnknownType
    /// resource text.
    /// </summary>
    private static string ComputeTypeNotFoundMessage(IKrlDataType unknownType)
    {
      if (unknownType == null)
      {
        throw new ArgumentNullException(nameof(unknownType));
      }

      // A type without a module passes null as the module name, which string.Format renders as an
      // empty string.
      return string.Format(Resources.UnknownType, unknownType.GetName(), unknownType.Module?.Name,
        unknownType.Line, unknownType.Column);
    }

    #endregion
  }
}
