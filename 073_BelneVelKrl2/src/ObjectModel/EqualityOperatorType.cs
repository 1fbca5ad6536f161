namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// None is zero, so a default value means no operator.
    /// </summary>
    public enum EqualityOperatorType
    {
        None = 0,
        Equal = 1,
        NotEqual = 2,
        Less = 3,
        LessEqual = 4,
        Greater = 5,
        GreaterEqual = 6,

        // Other names of the same values, as the expression helpers use them: a lone operand is an assignment.
        Assignment = None,
        LessOrEqual = LessEqual,
        GreaterOrEqual = GreaterEqual,
        LessThan = Less,
        GreaterThan = Greater,
        LessThanEqual = LessEqual,
        GreaterThanEqual = GreaterEqual
    }
}
