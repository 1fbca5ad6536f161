namespace BelneVel.Common.ApplicationServices.Interfaces.VariableProvider {
  public interface IVariableProvider {
    int NumberOfAnalogInputs {
      get;
    }

    int NumberOfAnalogOutputs {
      get;
    }

    int NumberOfCounters {
      get;
    }

    int NumberOfCyclicFlags {
      get;
    }

    int NumberOfFlags {
      get;
    }

    int NumberOfTimers {
      get;
    }

    bool GetBoolVariable(string moduleName, string variableName);

    double GetDoubleVariable(string moduleName, string variableName);

    int GetIntVariable(string moduleName, string variableName);

    /// <summary>
    /// Takes no module name, unlike the other lookups.
    /// </summary>
    string GetPathOfVariable(string variableName);

    KrlVariableTypes GetTypeOfVariable(string moduleName, string variableName);

    /// <summary>
    /// Generic counterpart to the Bool, Double and Int getters above.
    /// </summary>
    T GetVariable<T>(string moduleName, string variableName);

    bool IsVariableDeclared(string moduleName, string variableName);

    /// <summary>
    /// Determines if a variable is a runtime variable. A runtime variable is of the form $g_&lt;name&gt; or $l_&lt;name&gt;.
    /// </summary>
    bool IsRuntimeVariable(string moduleName, string variableName);

    /// <summary>
    /// A declared variable may still be uninitialized, so check both before reading.
    /// </summary>
    bool IsVariableInitialized(string moduleName, string variableName);

    /// <summary>
    /// Tries to set the variable to a specific value
    /// </summary>
    /// <param name="moduleName">Name of the module</param>
    /// <param name="variableName">Name of the variable</param>
    /// <param name="value">value to be set</param>
    void SetVariable(string moduleName, string variableName, object value);

    /// <summary>
    /// Performs a touch up on the data point defined by the pointName.
    /// </summary>
    /// <param name="path">Name of the file containing the touched variable.</param>
    /// <param name="pointName">Name of the variable to touch up</param>
    /// <param name="foldStartLine">The begin of the fold.</param>
    /// <param name="foldEndLine">The end of the fold.</param>
    /// <param name="ipoMode">Mode to be used at point.</param>
    /// <param name="baseNumber">Number of the base used by HMI.</param>
    /// <param name="toolNumber">Number of the tool used by HMI.</param>
    /// <param name="baseCorrection1">Variable token of the base extern point (when ipoMode is base PTP).</param>
    /// <param name="baseCorrection2">Variable token of the base intern point (when ipoMode is base circ).</param>
    /// <param name="toolCorrection1">Variable token of the tool extern point (when ipoMode is tool PTP).</param>
    /// <param name="toolCorrection2">Variable token of the tool intern point (when ipoMode is tool circ).</param>
    /// <returns>KRCTouchUp.ki code as result of touch-up. In case of success the modified or new point was created.</returns>
    TouchUpResults TouchUp(string path, string pointName, int foldStartLine, int foldEndLine, int baseNumber, int toolNumber, IpoMode ipoMode, string baseCorrection1, string baseCorrection2, string toolCorrection1, string toolCorrection2);

    /// <summary>
    /// Returns the same result codes as TouchUp but takes only path and point, so it can be asked
    /// before touching up.
    /// </summary>
    TouchUpResults CanTouchUp(string path, string pointName);
  }

  /// <summary>
  /// Unknown is 0 and None is 1, so a default-initialized IpoMode is Unknown, not None.
  /// </summary>
  public enum IpoMode {
    Unknown = 0,
    None = 1,
    Tcp = 2,
    Base = 3
  }

  /// <summary>
  /// Contains the variable data types available in KRL. This enumeration currently is
  /// used by the variable provider since for internal variables like PayloadLoad, a
  /// variable owner type cannot be determined.
  /// To determine the type of a variable use GetTypeOfVariable of the VariableProvider.
  /// </summary>
  public enum KrlVariableTypes {

    /// <summary>
    /// Char is 0, so a default-initialized value reads as Char, not Unknown, which is 18.
    /// </summary>
    Char = 0,
    Int = 1,
    Real = 2,
    Bool = 3,
    Enum = 4,

    Struc = 5,
    Frame = 6,
    Axis = 7,
    E3Axis = 8,
    E6Axis = 9,
    Pos = 10,
    E3pos = 11,
    E6pos = 12,
    Callstack = 13,

    TriggerExecCondition = 14,

    SignalBool = 15,
    SignalInt = 16,
    SignalReal = 17,
    Unknown = 18,

    // The names another version's variable provider uses: the same types, and signal and other types it tells apart.
    Struct = Struc,
    E6Pos = E6pos,
    AnalogOut = 19,
    Out = 20,
    Input = 21,
    Ext = 22,
    Point2 = 23,
    String = 24,
  }

  /// <summary>
  /// Only the first two values, 0 and 1, mean success; every value from 2 up is an error.
  /// </summary>
  public enum TouchUpResults {
    TouchUpOk = 0,
    TouchUpOkNewPointCreated = 1,

    ErrorRobotNotCalibrated = 2,
    ErrorRobotInSingularity = 3,
    ErrorRobotOverSoftwareLimit = 4,
    ErrorRobotOverSoftwareLimitAsync = 5,

    ErrorUserHasNotEnougthRights = 6,
    ErrorUserIsNotAllowedToTouchUp = 7,

    /// <summary>
    /// Matches the runtime variables recognised by IsRuntimeVariable.
    /// </summary>
    ErrorPointVariableIsRuntimeVariable = 8,

    ErrorCartesianDistanceOutOfTouchUpRange = 9,
    ErrorAngleModificationOutOfTouchUpRange = 10,
    ErrorDistanceExternalAxesOutOfTouchUpRange = 11,
    ErrorDatFileNotAvailable = 12,
    ErrorGlobalPointsNotAvailable = 13,

    // The same results under the names the technology handler's touch-up code uses.
    Ok = TouchUpOk,
    NewPointSaved = TouchUpOkNewPointCreated,
    RobotIsNotCalibrated = ErrorRobotNotCalibrated,
    RobotIsInSingularity = ErrorRobotInSingularity,
    TargetIsOverSoftwareLimit = ErrorRobotOverSoftwareLimit,
    MotionProfileSelectedIsOverSoftwareLimitForAsyncAxes = ErrorRobotOverSoftwareLimitAsync,
    UserDoesntHaveEnoughtRights = ErrorUserHasNotEnougthRights,
    UserDoesNotHaveAccessToTouchUp = ErrorUserIsNotAllowedToTouchUp,
    TouchUpOfRuntimeVariablesNotAllowed = ErrorPointVariableIsRuntimeVariable,
    CartesianCorrectionDistanceOutOfTouchUpRange = ErrorCartesianDistanceOutOfTouchUpRange,
    OrientationModificationAngleOutOfTouchUpRange = ErrorAngleModificationOutOfTouchUpRange,
    CorrectionDistanceOfExternalAxesOutOfTouchUpRange = ErrorDistanceExternalAxesOutOfTouchUpRange,
    DatFileNotAvailable = ErrorDatFileNotAvailable,
    GlobalPointsNotAvailable = ErrorGlobalPointsNotAvailable,

    // The names another version's touch-up code uses, and the results it adds.
    NoError = TouchUpOk,
    ErrorUserNotAllowedToTouchUp = ErrorUserIsNotAllowedToTouchUp,
    ErrorUserHasNotEnougthRightsToTouchUp = ErrorUserHasNotEnougthRights,
    ErrorRuntimeVariableTouchUpNotAllowed = ErrorPointVariableIsRuntimeVariable,
    DataLoss = 14,
    File_is_read_only = 15,

    // The names the ILF technology manager's touch-up (135) uses, and the results it adds.
    OK = TouchUpOk,
    RobotNotCalibrated = ErrorRobotNotCalibrated,
    RobotInSingularity = ErrorRobotInSingularity,
    RobotOverSoftwareLimit = ErrorRobotOverSoftwareLimit,
    RobotOverSoftwareLimitAsync = ErrorRobotOverSoftwareLimitAsync,
    UserHasNotEnoughRightsToTouchUp = ErrorUserHasNotEnougthRights,
    UserNotAllowedToTouchUp = ErrorUserIsNotAllowedToTouchUp,
    TouchUpRuntimeVariableNotAllowed = ErrorPointVariableIsRuntimeVariable,
    CartesianDistanceOutOfTouchUpRange = ErrorCartesianDistanceOutOfTouchUpRange,
    AngleModificationOutOfTouchUpRange = ErrorAngleModificationOutOfTouchUpRange,
    DistanceExternalAxesOutOfTouchUpRange = ErrorDistanceExternalAxesOutOfTouchUpRange,
    DatNotAvailable = ErrorDatFileNotAvailable,
    /// <summary>The user declined to redefine the point's motion style; nothing was written.</summary>
    UserSaid_NoStyleRedefinition = 16,
    /// <summary>The point exists and the user chose to keep it; nothing was written.</summary>
    ExistingPointUserDoNotOverwrite = 17
  };
}
