/*
 * Runs assertion comments during interpretation. A comment starting with ASSERT STRUCT compares a
 * structure's text form against literal text. Any other comment starting with ASSERT is parsed as
 * a KRL expression in the current function and evaluated as a bool through the context. A passing
 * assertion returns true so the processor chain stops there. A false one throws
 * KrlAssertionException, and text that cannot be parsed or evaluated throws
 * InvalidAssertionException. ThrowAssertionException is reached only after a false result and
 * builds the failure message from evaluated values.
 */
using System;
using BelneVel.Krl2;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.Processing.Evaluators;

namespace BelneVel.KrlInterpreter.CommentProcessing
{
    /// <summary>
    /// Implements an processor to process assertions within comments (KrlDoc format)
    /// </summary>
    public class AssertionCommentProcessor : ConfigurableCommentProcessor
    {
        /// <inheritdoc/>
        public override string Name { get; } = "Assertions";

        /// <inheritdoc/>
        public override bool Process(string comment, ICommentProcessorContext context)
        {
            if (comment == null)
            {
                throw new ArgumentNullException(nameof(comment));
            }

            // The longer ASSERT STRUCT prefix is tested first because every such comment also
            // starts with ASSERT and would otherwise be parsed as a plain expression.
            if (comment.StartsWith("ASSERT STRUCT", StringComparison.InvariantCultureIgnoreCase))
            {
                return ExecuteStructAssertion(comment, context);
            }

            // Comments without the prefix return false so later processors can try them. With the
            // prefix, ExecuteAssertion either returns true or throws, so this branch never yields
            // false.
            return comment.StartsWith("ASSERT", StringComparison.InvariantCultureIgnoreCase) && ExecuteAssertion(comment, context);
        }

        private static bool ExecuteAssertion(string comment, ICommentProcessorContext context)
        {
            var assertIndex = comment.IndexOf("ASSERT", StringComparison.InvariantCultureIgnoreCase);
            // Everything after the keyword is the expression, e.g. "ASSERT x > 3" leaves " x > 3";
            // the leading space goes to the parser as is.
            var assertionString = comment.Remove(0, assertIndex + "ASSERT".Length);

            Krl2.Contracts.IKrlExpression expression;
            try
            {
                expression = context.FunctionStack.Function.ParseExpression(assertionString);
            }
            catch (Exception ex)
            {
                throw new InvalidAssertionException($"The assertion expression {assertionString} contains invalid krl code.{Environment.NewLine}OriginalMessage: {ex.Message}",
                    ex);
            }

            // The expression is evaluated as bool. If no bool can be produced, TryEvaluate fails,
            // and that is reported as an unsupported expression rather than as a failed assertion.
            if (!context.TryEvaluate(expression, out bool assertionResult))
            {
                throw new InvalidAssertionException($"The expression {assertionString} is not supported");
            }

            if (!assertionResult)
            {
                ThrowAssertionException(context, expression, assertionString);
            }

            return true;
        }

        private static bool ExecuteStructAssertion(string comment, ICommentProcessorContext context)
        {
            var assertIndex = comment.IndexOf("ASSERT STRUCT", StringComparison.InvariantCultureIgnoreCase);
            var assertionString = comment.Remove(0, assertIndex + "ASSERT STRUCT".Length).Trim();

            // "==" is folded to "=" so both spellings split into exactly two parts, e.g. "pos ==
            // {X 1}" gives "pos " and " {X 1}". Any further '=' on either side yields more parts
            // and throws.
            var parts = assertionString.Replace("==", "=").Split('=');
            if (parts.Length != 2)
            {
                throw new InvalidAssertionException($"The assertion struct expression '{assertionString}' is not valid.");
            }

            var left = parts[0].Trim();

            var leftExpression = context.FunctionStack.Function.ParseExpression(left);

            // Walks the parsed left side down to its identifier reference and reads it as a
            // structure using the System requester, not the interpreter requester.
            var structValue = IdReferenceEvaluator.EvaluateToValue<Memory.IStructure>(leftExpression.LeftOperand.Operands[0].Operands[0].Operands[0].GetIdentifierReference(), context.Evaluator);
            if (!structValue.TryGetValue(context.CallResolver, context.MemoryAccess, Requesters.System, out var leftValue))
            {
                throw new InvalidAssertionException($"Could not evaluate structure value from {left}.");
            }

            var leftCompareResult = leftValue.ToString();

            var right = parts[1].Trim();
            // This is plain ordinal string equality: after trimming, the right side must match the
            // structure's ToString output character for character.
            if (leftCompareResult == right)
            {
                return true;
            }

            throw new KrlAssertionException(assertionString, $"{leftCompareResult} == {right}");
        }

        private static void ThrowAssertionException(ICommentProcessorContext context, Krl2.Contracts.IKrlExpression expression, string assertionString)
        {
            // Creates evaluations of the expression typed by the left and then the right operand's
            // data type to show the values in the message. Both paths end in a throw, so this
            // method never returns normally.
            try
            {
                var leftDataType = expression.LeftOperand.GetDataType();
                context.Evaluator.CreateEvaluation(expression, leftDataType).TryGetValue(context.CallResolver, context.MemoryAccess, context.InterpreterRequester, out var leftValue);

                var rightDataType = expression.RightOperand.GetDataType(leftDataType);
                context.Evaluator.CreateEvaluation(expression, rightDataType).TryGetValue(context.CallResolver, context.MemoryAccess, context.InterpreterRequester, out var rightValue);

                throw new KrlAssertionException(assertionString, $"{leftValue} {expression.Operator.ToKrl()} {rightValue}");
            }
            catch (Exception ex) when (!(ex is KrlAssertionException))
            {
                throw new KrlAssertionException(assertionString);
            }
        }
    }
}
