/*
 * Lists the error kinds carried by a VWProgramException. The spline movement constructor, for
 * example, throws XXOutOfRange for a velocity or acceleration outside its bounds, and
 * WrongMovementType or NotSpecified for an unsupported text value.
 */
namespace BRAVIDOR.KRC.VW.Design
{
    /// <summary>
    ///     The possible VW program error.
    /// </summary>
    public enum VWProgramError
    {
        /// <summary>
        /// No member has an explicit value, so values count up from zero in declaration order:
        /// InvalidXXIndex is 0 and XXOutOfRange is 1. Inserting or reordering members changes every
        /// later value.
        /// </summary>
        InvalidXXIndex,
        /// <summary>
        /// Thrown with four strings: the value's name, the value, then the minimum and maximum,
        /// such as Velocity 2500 checked against 1 and 2000.
        /// </summary>
        XXOutOfRange,

        ConditionNotBooleanOperand,

        XXNotBooleanOperand,
        XXNotArithmetic,
        TargetNotDOorFlag,
        XXNotBoolean,

        MissingOpenParen,
        MissingCloseParen,
        InvalidOperand,
        UnknownOperand,
        InvalidExpression,
        ExpressionNotInteger,
        ExpressionNotBoolean,
        ExpressionNotRelational,
        ExpressionNotBooleanOperand,
        OperatorsInBooleanOperand,
        MissingIndexArithmetic,
        InvalidArithmeticOperand,
        BadTriggerTarget,
        FarSensorNotDOorMerker,
        NearSensorNotDOorMerker,
        BinaryOutputNotNull,
        E6POSNotFound,
        UnknownStatement,
        InternalError,
        EOFBeforeRequestedNumLookaheads,
        UnknownPlcStatement,
        /// <summary>
        /// Also used when an ori type or constant velocity text falls outside its accepted set.
        /// </summary>
        NotSpecified,
        OrientationConstantIsNotBooleanLiteral,

        /// <summary>
        /// Thrown when the movement type is not found in the pattern of supported types, with the
        /// label and the given type.
        /// </summary>
        WrongMovementType,
        ToManyOps,
        SignNotAllowed,

        // Errors of the PLC command parser and the VW code generator (221):
        ArithOperandRequired,
        ArithOperandRequiresConstOrVar,
        BadArg1AnaStatement,
        BadArg2AnaStatement,
        BadArg3AnaStatement,
        BadOperand,
        EOFError,
        EquationSign,
        ErrorNumberOutsideRange,
        ErrorValueOutsideRange,
        IllegalArithOperand,
        IllegalArithOperandShift,
        IllegalBoolOperand,
        IllegalBooleanOperand2,
        IllegalOperatorInBooleanOperand,
        IllegalRelationalCompare,
        IllegalStatement,
        MoveTypeConstant,
        NoBooleanExpression,
        NoProgram,
        NotArithExpression,
        NotBooleanCondition,
        NotBooleanConst,
        NotBooleanOperand1,
        NotNULNForProgNum,
        NotOutputOperand,
        NotPLCStatement,
        ParsingEquation,
        PointNumberNotFound,
        ProgrammingError,
        RelationalOperandRequired,
        UnmatchedLParenthesis,
        UnmatchedRParenthesis
    }
}
