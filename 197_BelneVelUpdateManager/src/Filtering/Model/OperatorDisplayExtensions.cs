/*
 * Maps the equality and logical operators to the labels the filter editor shows, and maps labels
 * back. The reverse methods search all values of the enum for one whose label equals the string
 * exactly. The labels must therefore stay distinct, and case counts: "not equals" is not
 * recognised.
 */
using System;
using System.Linq;

namespace BelneVel.UpdateManager.Filtering.Model
{
    /// <summary>
    /// The operator names the filter editor shows, and the way back from a shown name to its operator.
    /// </summary>
    public static class OperatorDisplayExtensions
    {
        public static string ToDisplayString(this EqualityOperators value)
        {
            switch (value)
            {
                case EqualityOperators.Equals:
                    return "Equals";
                case EqualityOperators.NotEquals:
                    return "Not equals";
                case EqualityOperators.Contains:
                    return "Contains";
                case EqualityOperators.StartsWith:
                    return "Starts with";
                default:
                    // An operator without a label throws here. It also makes the Is and Convert
                    // methods for its enum throw whenever their search reaches it before finding a
                    // match.
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }

        public static string ToDisplayString(this LogicalOperators value)
        {
            switch (value)
            {
                case LogicalOperators.And:
                    return "AND";
                case LogicalOperators.Or:
                    return "OR";
                case LogicalOperators.Not:
                    return "NOT";
                default:
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }

        public static bool IsEqualityOperator(this string displayString) =>
            Enum.GetValues(typeof(EqualityOperators)).Cast<EqualityOperators>().Any(x => x.ToDisplayString() == displayString);

        public static bool IsLogicalOperator(this string displayString) =>
            Enum.GetValues(typeof(LogicalOperators)).Cast<LogicalOperators>().Any(x => x.ToDisplayString() == displayString);

        /// <summary>
        /// Single throws for a string that is not a label, so test with IsEqualityOperator first.
        /// Example: "Starts with" gives StartsWith.
        /// </summary>
        public static EqualityOperators ConvertToEqualityOperator(this string displayString) =>
            Enum.GetValues(typeof(EqualityOperators)).Cast<EqualityOperators>().Single(x => x.ToDisplayString() == displayString);

        /// <summary>
        /// The same contract holds for the logical labels: "OR" gives Or, while "Or" throws.
        /// </summary>
        public static LogicalOperators ConvertToLogicalOperator(this string displayString) =>
            Enum.GetValues(typeof(LogicalOperators)).Cast<LogicalOperators>().Single(x => x.ToDisplayString() == displayString);
    }
}
