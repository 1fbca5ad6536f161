/*
 * Internal enum of six comparisons and two logical operators, numbered by declaration order from 0
 * (LessThan) to 7 (Or).
 */
namespace BelneVel.Common.OptionPackage.Contracts.AdditionalFeatures
{
    internal enum ConditionOperators
    {
        LessThan,
        LessOrEqualThan,
        Equal,
        NotEqual,
        GreaterThan,
        GreaterOrEqualThan,
        And,
        Or
    }
}
