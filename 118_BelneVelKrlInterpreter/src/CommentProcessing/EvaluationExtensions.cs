using System;
using System.Text.RegularExpressions;
using BelneVel.Krl2;
using BelneVel.Krl2.Annotations;
using BelneVel.KrlInterpreter.Processing.Evaluators;

namespace BelneVel.KrlInterpreter.CommentProcessing
{
    /// <summary>
    /// Provides extension methods to format and evaluate messages within comments
    /// </summary>
    public static class EvaluationExtensions
    {
        /// <summary>
        /// Expression to detect variables and expressions within messages.
        /// </summary>
        public static readonly Regex StringFormatRegex = new Regex(@"\{(?<expression>[^}^{]+)\}|(?<openEscaped>\{\{)|(?<closeEscaped>\}\})");

        /// <summary>
        /// Formats the given message
        /// </summary>
        /// <param name="context">The current context (cannot be null).</param>
        /// <param name="message">The raw message (cannot be null).</param>
        /// <returns>The formatted message</returns>
        /// <exception cref="ArgumentNullException"><paramref name="context"/> is <b>null</b>.
        /// <para>-or-</para>
        /// <paramref name="message"/> is <b>null</b>.
        /// </exception>
        [NotNull]
        public static string FormatString([NotNull] this ICommentProcessorContext context, [NotNull] string message)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            return StringFormatRegex.Replace(message, match => 
            {
                var expressionGroup = match.Groups["expression"];
                if (expressionGroup.Success)
                {
                    var expressionCode = expressionGroup.Value;
                    // An expression that cannot be evaluated stays in the output as its text,
                    // without the braces.
                    if (!context.TryEvaluate(expressionCode, out object result))
                    {
                        return expressionCode;
                    }

                    // A null result throws here.
                    return result.ToString(); // Would produce "Object reference not set to an instance of an object." for null
                }

                if (match.Groups["openEscaped"].Success)
                {
                    return "{";
                }

                if (match.Groups["closeEscaped"].Success)
                {
                    return "}";
                }

                // Reached only if none of the named groups matched.
                return match.Value;
            });
        }

        /// <summary>
        /// Evaluates an association.
        /// </summary>
        /// <param name="context">The current context.</param>
        /// <param name="expression">The expression to evaluate.</param>
        /// <returns>The evaluated value or <b>null</b> if the expression could not be evaluated in the current context.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="context"/> is <b>null</b>.
        /// <para>-or-</para>
        /// <paramref name="expression"/> is <b>null</b>.
        /// </exception>
        [CanBeNull]
        public static object Evaluate([NotNull] this ICommentProcessorContext context, [NotNull] string expression)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (expression == null)
            {
                throw new ArgumentNullException(nameof(expression));
            }

            // Failure and a null result both give null, so they cannot be told apart.
            return context.TryEvaluate(expression, out object value) ? value : null;
        }

        /// <summary>
        /// Parse and evaluates an expression string and returns its result.
        /// </summary>
        /// <param name="context">The current context (cannot be null).</param>
        /// <param name="expressionCode">The expression code (cannot be null).</param>
        /// <param name="result">The result of the evaluation.</param>
        /// <exception cref="ArgumentNullException"><paramref name="context"/> is <b>null</b>.
        /// <para>-or-</para>
        /// <paramref name="expressionCode"/> is <b>null</b>.
        /// </exception>
        public static bool TryEvaluate([NotNull] this ICommentProcessorContext context, [NotNull] string expressionCode, out object result)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (expressionCode == null)
            {
                throw new ArgumentNullException(nameof(expressionCode));
            }

            // Parse and evaluation errors are swallowed and reported as false.
            try
            {
                var expression = context.FunctionStack.Function.ParseExpression(expressionCode);
                return context.TryEvaluate(expression, out result);
            }
            catch
            {
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Evaluates an expression.
        /// </summary>
        /// <param name="context">The current context (cannot be null)</param>
        /// <param name="expression">The expression (cannot be null).</param>
        /// <param name="result">The result of the evaluation.</param>
        /// <exception cref="ArgumentNullException"><paramref name="context"/> is <b>null</b>.
        /// <para>-or-</para>
        /// <paramref name="expression"/> is <b>null</b>.
        /// </exception>
        public static bool TryEvaluate([NotNull] this ICommentProcessorContext context, [NotNull] Krl2.Contracts.IKrlExpression expression, out object result)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (expression == null)
            {
                throw new ArgumentNullException(nameof(expression));
            }

            // Evaluated with the type the expression itself reports; an unknown or missing type
            // gives false without evaluating.
            var dateType = expression.GetResultingType();
            if (dateType != null && !dateType.IsUnknown())
            {
                return context.Evaluator.CreateEvaluation(expression, dateType).TryGetValue(context.CallResolver, context.MemoryAccess, context.InterpreterRequester, out result);
            }

            result = null;
            return false;
        }

        /// <summary>
        /// Evaluates an expression.
        /// </summary>
        /// <param name="context">The current context (cannot be null)</param>
        /// <param name="expression">The expression (cannot be null).</param>
        /// <param name="value">The result value if the expression could be evaluated; otherwise the default value.</param>
        /// <returns><b>True</b> on success; otherwise <b>false</b>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="context"/> is <b>null</b>.
        /// <para>-or-</para>
        /// <paramref name="expression"/> is <b>null</b>.
        /// </exception>
        public static bool TryEvaluate<T>([NotNull] this ICommentProcessorContext context, [NotNull] Krl2.Contracts.IKrlExpression expression, out T value)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (expression == null)
            {
                throw new ArgumentNullException(nameof(expression));
            }

            // Evaluated as T; the cast below throws if the evaluator returns a value of another
            // type.
            if (context.Evaluator.CreateEvaluation(expression, typeof(T)).TryGetValue(context.CallResolver, context.MemoryAccess, context.InterpreterRequester, out var result))
            {
                value = (T)result;
                return true;
            }
            
            value = default;
            return false;
        }
    }
}
