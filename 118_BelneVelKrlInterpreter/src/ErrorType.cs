namespace BelneVel.KrlInterpreter
{
    /// <summary>
    /// Describes the type of an error.
    /// </summary>
    public enum ErrorType
    {
        /// <summary>
        /// Indicates an invalid line select for an for-statement.
        /// </summary>
        InvalidLineSelectToForStatement = -601,

        /// <summary>
        /// Indicates an invalid line select.
        /// </summary>
        InvalidLineSelect = -600,

        /// <summary>
        /// The motion statement is not allowed while submit
        /// </summary>
        SubmitMotionNotAllowed = -5,

        /// <summary>
        /// Indicates an invalid type conversion.
        /// </summary>
        InvalidTypeConversion = -4,

        /// <summary>
        /// Indicates that a <b>assert</b> statement failed.
        /// </summary>
        AssertionFailed = -2,

        /// <summary>
        /// Indicates that an unknown error has been occured.
        /// </summary>
        UnknownInterpreterError = -1,

        /// <summary>
        /// Indicates that no error has been occured.
        /// </summary>
        None = 0,

        /// <summary>
        /// NRESUME is not allowed for global interrupt handlers !
        /// </summary>
        ResumeNotAllowedForGlobalInterrupts = 72,

        /// <summary>
        /// One of your functions was not found and could not be called.
        /// <para>If it is not a called function, for example, a global interrupt
        /// handler, then the data is inconsistent. Reloading the file may
        /// solve the problem.</para>
        /// </summary>
        FunctionNotFound = 1327,

        /// <summary>
        /// You tried to assign a value to a read-only variable.
        /// </summary>
        VariableIsReadonly = 1388,
        
        /// <summary>
        /// A variable was used that has no value. The error may be caused by
        /// an uninitialized variable on variable assignment.
        /// </summary>
        VariableNotInitialized = 1422,

        /// <summary>
        /// Invalid interrupt operation.
        /// </summary>
        InvalidInterruptOperation = 1425,

        /// <summary>
        /// A value is assigned to a LONG or REAL variable that exceeds
        /// the range limits for the type.
        /// </summary>
        StringToLong = 1429,
        
        /// <summary>
        /// Interrupt is not declared.
        /// </summary>
        UndefinedInterrupt = 1430,

        /// <summary>
        /// Invalid value for command parameter.
        /// </summary>
        InvalidArgument = 1439,
        
        /// <summary>
        /// You tried to address a field of an array or a structure which
        /// does not exist.
        /// </summary>
        InvalidFieldIndex = 1444,
        
        /// <summary>
        /// Value range is not permissible for variable to be assigned.
        /// </summary>
        AssignmentValueOutOfRange = 1446,

        /// <summary>
        /// You are trying to divide by 0.
        /// </summary>
        DivisionByZero = 1451,

        /// <summary>
        /// All analog <b>FUNCTION</b> slots are assigned already.
        /// </summary>
        AllAnalogFunctionsAssigned = 1497,
        
        /// <summary>
        /// All analog cyclic inputs are assigned already.
        /// </summary>
        AllCyclicAnalogInputsAssigned = 1543,
        
        /// <summary>
        /// Default parameter value not valid.
        /// </summary>
        DefaultParameterInvalid = 1518,

        /// <summary>
        /// Incorrect program structure for <b>NRESUME</b>.
        /// </summary>
        InvalidProgramStructureForResume = 1584,

        /// <summary>
        /// Declaration of a block was not found.
        /// </summary>
        DeclarationOfVariableNotFound = 2137,

        /// <summary>
        /// The counting variable of a <b>FOR</b> loop must be of INTEGER type.
        /// </summary>
        ForCounterVariableIsNotInt = 2263,
        
        /// <summary>
        /// Two identically named variables are declared.
        /// </summary>
        DuplicateVariableDeclaration = 2324,
        
        /// <summary>
        /// Incorrect type is used.
        /// </summary>
        UnknownType = 2325,

        /// <summary>
        /// <b>ROBOTSTOP</b> only in SUBMIT.
        /// </summary>
        RobotStopOnlyInSubmit = 3197,

        /// <summary>
        /// Point data missing.
        /// </summary>
        InvalidPointData = 1425,

        /// <summary>
        /// IF query is not a boolean expression.
        /// </summary>
        NotBooleanExpression = 2250,
        
        /// <summary>
        /// Undefined device object (workspace).
        /// </summary>
        UndefinedWorkSpace = 2810,

        /// <summary>
        /// There was no suitable function found for your function call.
        /// </summary>
        UndefinedFunction = 2123,
        
        /// <summary>
        /// The <b>TIMER</b> is used without a limit but has been defined for
        /// limit monitoring in the <b>DECLARATIONS</b>.
        /// </summary>
        InvalidUsageOfTimerLimit = 2969,
        
        /// <summary>
        /// Address not present.
        /// </summary>
        AddressNotAvailable = 3333,
        
        /// <summary>
        /// Destination motion that is followed by a <b>SYNC Spline</b> is not
        /// allowed after a <b>SPL</b>.
        /// A <b>SLIN/SCIRC/SPLINE</b> has to follow a <b>SPL</b>
        /// </summary>
        SyncFollowedBySplineNotAllowed = 3262,
        
        /// <summary>
        /// Unknown driver for a motion device.
        /// </summary>
        UnknownMotionDriverDevice = 2848
    }
}
