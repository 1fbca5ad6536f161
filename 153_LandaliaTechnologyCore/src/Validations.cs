/*
 * Static validators for inline form parameters, each returning null when the value is acceptable
 * and otherwise a user-facing message from the resources. The identifier checks end in
 * ValidVariableName, which parses the text as a KRL expression. The other validators check
 * emptiness, double quotes or length, and several read sibling parameters from the validation
 * context to decide whether to check at all.
 */
using System;
using System.Text;
using Landalia.TechnologyCore.Properties;
using BelneVel.Krl2.ErrorHandling;
using static BelneVel.Krl2.Statements;

namespace Landalia.TechnologyCore
{
    public static class Validations
    {
        /// <summary>
        /// The five prefix validators check the name with a fixed letter in front, so the value is
        /// judged as the tail of an identifier. For example, "1" is checked as "X1", and a null or
        /// empty name becomes "X" and so escapes the emptiness message.
        /// </summary>
        public static string ValidPointName(string pointName, IParameterValidationContext context)
        {
            return ValidVariableName("X" + pointName);
        }

        public static string ValidSplinePointName(string pointName, IParameterValidationContext context)
        {
            return ValidVariableName("S" + pointName);
        }

        public static string ValidPDatName(string displayName, IParameterValidationContext context)
        {
            return ValidVariableName("P" + displayName);
        }

        public static string ValidLDatName(string displayName, IParameterValidationContext context)
        {
            return ValidVariableName("L" + displayName);
        }

        public static string ValidHDatName(string displayName, IParameterValidationContext context)
        {
            return ValidVariableName("H" + displayName);
        }

        public static string ValidMovementVariableName(string pointName, IParameterValidationContext context)
        {
            // The exact, case-sensitive text DEFAULT is always accepted.
            if (string.Equals(pointName, "DEFAULT"))
            {
                return null;
            }

            // Otherwise the name is checked only when a MovementParameterFieldEnabled parameter
            // exists and is true; a missing or false flag accepts any value.
            var conditionalParameter = context.GetParameter("MovementParameterFieldEnabled");
            if (conditionalParameter != null && conditionalParameter.GetValue<bool>())
            {
                return ValidVariableName(pointName);
            }

            return null;
        }

        public static string ValidMovementVariableNameAllowNull(string pointName, IParameterValidationContext context)
        {
            if (string.Equals(pointName, "DEFAULT"))
            {
                return null;
            }

            // Unlike ValidVariableName, this accepts null, empty or whitespace input.
            if (string.IsNullOrWhiteSpace(pointName))
            {
                return null;
            }

            return ValidVariableName(pointName);
        }

        public static string ValidVariableName(string variableName)
        {
            if (string.IsNullOrWhiteSpace(variableName))
            {
                return Resources.VariableNameMustNotBeEmpty;
            }

            try
            {
                // Errors are collected in the strategy instead of being thrown. Both a reported
                // parse error and a result that is not an identifier reference are rejected; for
                // example, "a+b" may parse cleanly yet still fail the identifier check.
                var strategy = new DefaultErrorStrategy();
                var identifier = FromString<BelneVel.Krl2.Contracts.IKrlExpression>(variableName, strategy);
                return strategy.HasErrors || !identifier.IsIdentifierReference()
                    ? Resources.VariableNameInvalid
                    : null;
            }
            catch (Exception)
            {
                // Any exception from parsing is reported as the same invalid-name message.
                return Resources.VariableNameInvalid;
            }
        }

        public static string NotEmptyString(string content, IParameterValidationContext context)
        {
            if (string.IsNullOrWhiteSpace(content))
            {
                return string.Format(Resources.StringMustNotBeEmpty);
            }

            // A double quote anywhere in the text is rejected.
            if (content.Contains("\""))
            {
                return Resources.InvalidCharacterInString;
            }

            return null;
        }

        public static string ValidTraceDefinitionName(string content, IParameterValidationContext context)
        {
            var traceTypeParameter = context.GetParameter("TraceType");
            // The name checks are skipped when there is no TraceType parameter, or when its value
            // is OFF in any letter case, such as "off".
            if (traceTypeParameter == null || string.Equals(traceTypeParameter.GetValue<string>(), "OFF", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            if (string.IsNullOrWhiteSpace(content))
            {
                return string.Format(Resources.StringMustNotBeEmpty, "TraceDefinition");
            }

            if (content.Contains("\""))
            {
                return Resources.InvalidCharacterInString;
            }

            return null;
        }

        public static string ValidTraceName(string content, IParameterValidationContext context)
        {
            var traceTypeParameter = context.GetParameter("TraceType");
            if (traceTypeParameter == null || string.Equals(traceTypeParameter.GetValue<string>(), "OFF", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            if (string.IsNullOrWhiteSpace(content))
            {
                return string.Format(Resources.StringMustNotBeEmpty, "TraceName");
            }

            if (content.Contains("\""))
            {
                return Resources.InvalidCharacterInString;
            }

            return null;
        }

        public static string ValidExpertKrlExpression(string condition, IParameterValidationContext context)
        {
            if (string.IsNullOrWhiteSpace(condition))
            {
                return Resources.ExpertKrlExpressionMustNotBeEmpty;
            }

            try
            {
                var strategy = new DefaultErrorStrategy();
                FromString<BelneVel.Krl2.Contracts.IKrlExpression>(condition, strategy);
                // Each collected parser error is appended on its own line after the heading
                // message, so the result lists every problem found.
                if (strategy.HasErrors)
                {
                    var sb = new StringBuilder();
                    sb.AppendLine(Resources.InvalidExpertKrlExpression);
                    foreach (var error in strategy.Errors)
                    {
                        sb.AppendLine(error.Text);
                    }

                    return sb.ToString();
                }

                return null;
            }
            catch (Exception exc)
            {
                // Exceptions are reported with their message in parentheses after the heading.
                return $"{Resources.InvalidExpertKrlExpression} ({exc.Message})";
            }
        }

        public static string EnsureDoesNotEqualHelpPointName(string pointName, IParameterValidationContext context)
        {
            var helpPointNameParameter = context.GetParameter("HelpPointName");

            // With no HelpPointName parameter, there is nothing to clash with.
            if (helpPointNameParameter == null)
            {
                return null;
            }

            var helpPointName = helpPointNameParameter.GetValue<string>();
            // The comparison ignores case, so "P1" and "p1" count as equal and the clash is
            // reported.
            if (!string.Equals(pointName, helpPointName, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            return Resources.PointNameEqualsHelpPointName;
        }

        public static string EnsureDoesNotEqualPointName(string helpPointName, IParameterValidationContext context)
        {
            var pointNameParameter = context.GetParameter("PointName");

            // This mirrors the check above from the help point's side, so the clash is reported on
            // whichever field is being validated.
            if (pointNameParameter == null)
            {
                return null;
            }

            var pointName = pointNameParameter.GetValue<string>();
            if (!string.Equals(helpPointName, pointName, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            return Resources.HelpPointNameEqualsPointName;
        }

        public static string WithLength(string value, Int32 minimum, Int32 maximum)
        {
            // Null counts as length 0, so a null value with minimum 1 gets the too-short message.
            // Both bounds are inclusive; for example, minimum 1 and maximum 4 accept lengths 1 to
            // 4.
            var length = string.IsNullOrEmpty(value) ? 0 : value.Length;

            if (length < minimum)
            {
                return Resources.StringToShort;
            }

            if (length > maximum)
            {
                return Resources.StringToLong;
            }

            return null;
        }
    }
}
