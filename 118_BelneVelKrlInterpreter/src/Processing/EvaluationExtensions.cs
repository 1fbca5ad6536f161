using System;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Processing.Evaluators;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing
{
    /// <summary>
    /// Defines extension methods for evaluation processors.
    /// </summary>
    internal static class EvaluationExtensions
    {
        /// <summary>
        /// Gets the resolved data type (either of the identifier reference or the last part of the member path).
        /// </summary>
        /// <param name="idReference">Processed reference to an identifier.</param>
        /// <returns>Resolved resulting data type.</returns>
        public static IKrlDataType GetResolvedDataType(this IKrlIdentifierReference idReference)
        {
            // For A.B.C the type is that of member C, not of the variable A.
            if (!idReference.HasPath())
            {
                // Use base type as resulting type.
                return idReference.GetDataType();
            }
            else
            {
                // Last described member path as data type.
                return idReference.Path.Last().GetDataType();
            }
        }

        /// <summary>
        /// Evaluates the given <paramref name="expression"/> using the internal evaluator.
        /// </summary>
        /// <param name="expression">Expression to evaluate.</param>
        /// <param name="keyName">Key name used to store runtime data.</param>
        /// <param name="step">Current interpreter step for storing runtime values.</param>
        /// <param name="dataType">Expected data type.</param>
        /// <param name="context">Interpreter context.</param>
        /// <param name="result">Returns the result when evaluated and not completed yet.</param>
        /// <returns>True, if evaluation is completed.</returns>
        public static bool TryEvaluate(this IKrlExpression expression, string keyName, IMutableInterpreterStep step, IKrlDataType dataType, IInterpreterContext context, out object result)
        {
            return expression.TryEvaluate(
                keyName, step, dataType, context.Evaluator, context.MemoryAccess, context.CallResolver, context.InterpreterRequester, out result);
        }

        /// <summary>
        /// Evaluates the given <paramref name="expression"/> using the internal evaluator.
        /// </summary>
        /// <param name="expression">Expression to evaluate.</param>
        /// <param name="keyName">Key name used to store runtime data.</param>
        /// <param name="step">Current interpreter step for storing runtime values.</param>
        /// <param name="dataType">Expected data type.</param>
        /// <param name="evaluator">Evaluator to use.</param>
        /// <param name="memoryAccess">Memory access.</param>
        /// <param name="callResolver">Used call resolver.</param>
        /// <param name="interpreterRequester">Interpreter requester.</param>
        /// <param name="result">Returns the result when evaluated and not completed yet.</param>
        /// <returns>True, if evaluation is completed.</returns>
        public static bool TryEvaluate(this IKrlExpression expression, string keyName, IMutableInterpreterStep step, IKrlDataType dataType, IEvaluator evaluator, IMemoryAccess memoryAccess, ICallResolver callResolver, IRequester interpreterRequester, out object result)
        {
            // A stored result ends the evaluation; the same key name on the same step always
            // returns it, so each expression in a step needs its own key.
            if (step.RuntimeData.TryGetValue(keyName, out result))
            {
                return true;
            }
            // The in-progress evaluator is kept on the step under a derived key, so a suspended
            // evaluation resumes where it stopped in the next cycle instead of being rebuilt.
            var evaluationKeyName = keyName + "Evaluation";
            if (!step.RuntimeData.TryGetValue<IEvaluateProcessor>(evaluationKeyName, out var evaluation))
            {
                // Build evaluation.
                evaluation = evaluator.CreateEvaluation(expression, dataType);
                step.SetRuntimeData(evaluationKeyName, evaluation);
            }
            if (!evaluation.TryGetValue(callResolver, memoryAccess, interpreterRequester, out result))
            {
                return false;
            }
            // Store result.
            step.SetRuntimeData(keyName, result);
            // The evaluator is dropped once done; from then on only the result key is consulted.
            step.RemoveRuntimeData(evaluationKeyName);
            return true;
        }

        /// <summary>
        /// Evaluates the given <paramref name="expression"/> using the internal evaluator.
        /// </summary>
        /// <param name="expression">Expression to evaluate.</param>
        /// <param name="keyName">Key name used to store runtime data.</param>
        /// <param name="step">Current interpreter step for storing runtime values.</param>
        /// <param name="context">Interpreter context.</param>
        /// <param name="result">Returns the result when evaluated and not completed yet.</param>
        /// <returns>True, if evaluation is completed.</returns>
        public static bool TryEvaluate(this IKrlGeometricExpression expression, string keyName, IMutableInterpreterStep step, IInterpreterContext context, out IStructure result)
        {
            return expression.TryEvaluate(
                keyName, step, context.Evaluator, context.MemoryAccess, context.CallResolver, context.InterpreterRequester, out result);
        }

        /// <summary>
        /// Evaluates the given <paramref name="expression"/> using the internal evaluator.
        /// </summary>
        /// <param name="expression">Expression to evaluate.</param>
        /// <param name="keyName">Key name used to store runtime data.</param>
        /// <param name="step">Current interpreter step for storing runtime values.</param>
        /// <param name="evaluator">Evaluator to use.</param>
        /// <param name="memoryAccess">Memory access.</param>
        /// <param name="callResolver">Used call resolver.</param>
        /// <param name="interpreterRequester">Interpreter requester.</param>
        /// <param name="result">Returns the result when evaluated and not completed yet.</param>
        /// <returns>True, if evaluation is completed.</returns>
        public static bool TryEvaluate(this IKrlGeometricExpression expression, string keyName, IMutableInterpreterStep step, IEvaluator evaluator, IMemoryAccess memoryAccess, ICallResolver callResolver, IRequester interpreterRequester, out IStructure result)
        {
            // A null structure stored as the result is treated by the typed lookup according to
            // its own rules, so reruns depend on it.
            if (step.RuntimeData.TryGetValue<IStructure>(keyName, out result))
            {
                return true;
            }
            var evaluationKeyName = keyName + "Evaluation";
            if (!step.RuntimeData.TryGetValue<IEvaluateProcessor>(evaluationKeyName, out var evaluation))
            {
                // Build evaluation.
                evaluation = evaluator.CreateEvaluation(expression, typeof(IStructure));
                step.SetRuntimeData(evaluationKeyName, evaluation);
            }
            if (!evaluation.TryGetValue(callResolver, memoryAccess, interpreterRequester, out var resultObject))
            {
                return false;
            }
            // Store result.
            result = (IStructure)resultObject;
            step.SetRuntimeData(keyName, result);
            step.RemoveRuntimeData(evaluationKeyName);
            return true;
        }

        /// <summary>
        /// Evaluates the given <paramref name="expression"/> using the internal evaluator.
        /// </summary>
        /// <typeparam name="T">Type of the element to get.</typeparam>
        /// <param name="expression">Expression to evaluate.</param>
        /// <param name="keyName">Key name used to store runtime data.</param>
        /// <param name="step">Current interpreter step for storing runtime values.</param>
        /// <param name="context">Interpreter context.</param>
        /// <param name="result">Returns the result when evaluated and not completed yet.</param>
        /// <returns>True, if evaluation is completed.</returns>
        public static bool TryEvaluate<T>(this IKrlAddition expression, string keyName, IMutableInterpreterStep step, IInterpreterContext context, out T result)
        {
            return expression.TryEvaluate<T>(
                keyName, step, context.Evaluator, context.MemoryAccess, context.CallResolver, context.InterpreterRequester, out result);
        }

        /// <summary>
        /// Evaluates the given <paramref name="expression"/> using the internal evaluator.
        /// </summary>
        /// <typeparam name="T">Type of the element to get.</typeparam>
        /// <param name="expression">Expression to evaluate.</param>
        /// <param name="keyName">Key name used to store runtime data.</param>
        /// <param name="step">Current interpreter step for storing runtime values.</param>
        /// <param name="evaluator">Evaluator to use.</param>
        /// <param name="memoryAccess">Memory access.</param>
        /// <param name="callResolver">Used call resolver.</param>
        /// <param name="interpreterRequester">Interpreter requester.</param>
        /// <param name="result">Returns the result when evaluated and not completed yet.</param>
        /// <returns>True, if evaluation is completed.</returns>
        public static bool TryEvaluate<T>(this IKrlAddition expression, string keyName, IMutableInterpreterStep step, IEvaluator evaluator, IMemoryAccess memoryAccess, ICallResolver callResolver, IRequester interpreterRequester, out T result)
        {
            // For a value type T, the cached lookup depends on the stored value matching T
            // exactly; the cast below throws if the evaluation produced another type.
            if (step.RuntimeData.TryGetValue<T>(keyName, out result))
            {
                return true;
            }
            var evaluationKeyName = keyName + "Evaluation";
            if (!step.RuntimeData.TryGetValue<IEvaluateProcessor>(evaluationKeyName, out var evaluation))
            {
                // Build evaluation.
                evaluation = evaluator.CreateEvaluation(expression, typeof(T));
                step.SetRuntimeData(evaluationKeyName, evaluation);
            }
            if (!evaluation.TryGetValue(callResolver, memoryAccess, interpreterRequester, out var resultObject))
            {
                return false;
            }
            // Store result.
            result = (T)resultObject;
            step.SetRuntimeData(keyName, result);
            step.RemoveRuntimeData(evaluationKeyName);
            return true;
        }

        /// <summary>
        /// Evaluates the given <paramref name="assignment"/> using the internal evaluator.
        /// </summary>
        /// <param name="assignment">Assignment to evaluate.</param>
        /// <param name="keyName">Key name used to store runtime data.</param>
        /// <param name="step">Current interpreter step for storing runtime values.</param>
        /// <param name="context">Interpreter context.</param>
        /// <param name="memoryValue">Identifier reference.</param>
        /// <param name="expressionResult">Expression result.</param>
        /// <returns>True, if both evaluations are completed.</returns>
        public static bool TryEvaluateAssignment(this IKrlAssignment assignment, string keyName, IMutableInterpreterStep step, IInterpreterContext context, out IMemoryValue memoryValue, out object expressionResult)
        {
            return assignment.TryEvaluateAssignment(
                keyName, step, context.Evaluator, context.MemoryAccess, context.CallResolver, context.InterpreterRequester, out memoryValue, out expressionResult);
        }

        /// <summary>
        /// Evaluates the given <paramref name="assignment"/> using the internal evaluator.
        /// </summary>
        /// <param name="assignment">Assignment to evaluate.</param>
        /// <param name="keyName">Key name used to store runtime data.</param>
        /// <param name="step">Current interpreter step for storing runtime values.</param>
        /// <param name="evaluator">Evaluator to use.</param>
        /// <param name="memoryAccess">Memory access.</param>
        /// <param name="callResolver">Used call resolver.</param>
        /// <param name="interpreterRequester">Interpreter requester.</param>
        /// <param name="memoryValue">Identifier reference.</param>
        /// <param name="expressionResult">Expression result.</param>
        /// <returns>True, if both evaluations are completed.</returns>
        public static bool TryEvaluateAssignment(this IKrlAssignment assignment, string keyName, IMutableInterpreterStep step, IEvaluator evaluator, IMemoryAccess memoryAccess, ICallResolver callResolver, IRequester interpreterRequester, out IMemoryValue memoryValue, out object expressionResult)
        {
            // Assigned up front so the out parameter is set even when the identifier is still
            // pending.
            expressionResult = null;

            // Evaluate identifier first.
            if (!assignment.TryEvaluateIdentifier(keyName + "Identifier", step, evaluator, memoryAccess, callResolver, interpreterRequester, out memoryValue))
            {
                return false;
            }

            // Evaluate expression with identifier data type.
            return assignment.TryEvaluateExpression(keyName + nameof(IKrlAssignment.Expression), step, evaluator, memoryAccess, callResolver, interpreterRequester, out expressionResult);
        }

        /// <summary>
        /// Evaluates the given <paramref name="assignment"/> using the internal evaluator.
        /// </summary>
        /// <param name="assignment">Assignment to evaluate.</param>
        /// <param name="keyName">Key name used to store runtime data.</param>
        /// <param name="step">Current interpreter step for storing runtime values.</param>
        /// <param name="context">Interpreter context.</param>
        /// <param name="result">Returns the result when evaluated and not completed yet.</param>
        /// <returns>True, if evaluation is completed.</returns>
        public static bool TryEvaluateExpression(this IKrlAssignment assignment, string keyName, IMutableInterpreterStep step, IInterpreterContext context, out object result)
        {
            // An unknown expression type falls back to the target type, which then skips
            // conversion.
            var resultingDataType = assignment.Expression.GetResultingType();
            var assignmentResultDataType = assignment.IdReference.GetResolvedDataType();
            if (resultingDataType.IsUnknown())
            {
                resultingDataType = assignmentResultDataType;
            }
            // Both overloads evaluate with the expression type; the conversion check below
            // compares it with the target type.
            if (assignment.Expression.TryEvaluate(keyName, step, resultingDataType, context, out result))
            {
                // Example: REAL 2.5 assigned to an INT becomes 3, and -2.5 becomes -3.
                if (!Equals(resultingDataType, assignmentResultDataType))
                {
                    result = ConvertToType(result, assignmentResultDataType);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Evaluates the given <paramref name="assignment"/> using the internal evaluator.
        /// </summary>
        /// <param name="assignment">Assignment to evaluate.</param>
        /// <param name="keyName">Key name used to store runtime data.</param>
        /// <param name="step">Current interpreter step for storing runtime values.</param>
        /// <param name="evaluator">Evaluator to use.</param>
        /// <param name="memoryAccess">Memory access.</param>
        /// <param name="callResolver">Used call resolver.</param>
        /// <param name="interpreterRequester">Interpreter requester.</param>
        /// <param name="result">Returns the result when evaluated and not completed yet.</param>
        /// <returns>True, if evaluation is completed.</returns>
        public static bool TryEvaluateExpression(this IKrlAssignment assignment, string keyName, IMutableInterpreterStep step, IEvaluator evaluator, IMemoryAccess memoryAccess, ICallResolver callResolver, IRequester interpreterRequester, out object result)
        {
            var resultingDataType = assignment.Expression.GetResultingType();
            var assignmentResultDataType = assignment.IdReference.GetResolvedDataType();
            if (resultingDataType.IsUnknown())
            {
                resultingDataType = assignmentResultDataType;
            }
            // Evaluating in the expression's own type keeps a REAL result as double until
            // ConvertToType rounds it for an INT target.
            if (assignment.Expression.TryEvaluate(keyName, step, resultingDataType, evaluator, memoryAccess, callResolver, interpreterRequester, out result))
            {
                if (!Equals(resultingDataType, assignmentResultDataType))
                {
                    result = ConvertToType(result, assignmentResultDataType);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Evaluates the given <paramref name="assignment"/> using the internal evaluator.
        /// </summary>
        /// <param name="assignment">Assignment to evaluate.</param>
        /// <param name="keyName">Key name used to store runtime data.</param>
        /// <param name="step">Current interpreter step for storing runtime values.</param>
        /// <param name="context">Interpreter context.</param>
        /// <param name="result">Returns the result when evaluated and not completed yet.</param>
        /// <returns>True, if evaluation is completed.</returns>
        public static bool TryEvaluateIdentifier(this IKrlAssignment assignment, string keyName, IMutableInterpreterStep step, IInterpreterContext context, out IMemoryValue result)
        {
            return assignment.TryEvaluateIdentifier(
                keyName, step, context.Evaluator, context.MemoryAccess, context.CallResolver, context.InterpreterRequester, out result);
        }

        /// <summary>
        /// Evaluates the given <paramref name="assignment"/> using the internal evaluator.
        /// </summary>
        /// <param name="assignment">Assignment to evaluate.</param>
        /// <param name="keyName">Key name used to store runtime data.</param>
        /// <param name="step">Current interpreter step for storing runtime values.</param>
        /// <param name="evaluator">Evaluator to use.</param>
        /// <param name="memoryAccess">Memory access.</param>
        /// <param name="callResolver">Used call resolver.</param>
        /// <param name="interpreterRequester">Interpreter requester.</param>
        /// <param name="result">Returns the result when evaluated and not completed yet.</param>
        /// <returns>True, if evaluation is completed.</returns>
        public static bool TryEvaluateIdentifier(this IKrlAssignment assignment, string keyName, IMutableInterpreterStep step, IEvaluator evaluator, IMemoryAccess memoryAccess, ICallResolver callResolver, IRequester interpreterRequester, out IMemoryValue result)
        {
            if (step.RuntimeData.TryGetValue<IMemoryValue>(keyName, out result))
            {
                return true;
            }
            var evaluationKeyName = keyName + "Evaluation";
            if (!step.RuntimeData.TryGetValue<IEvaluateProcessor>(evaluationKeyName, out var evaluation))
            {
                // Build evaluation.
                evaluation = IdReferenceEvaluator.EvaluateToMemoryValue(assignment.IdReference, interpreterRequester, evaluator);
                step.SetRuntimeData(evaluationKeyName, evaluation);
            }
            if (!evaluation.TryGetValue(callResolver, memoryAccess, interpreterRequester, out var resultObject))
            {
                return false;
            }
            // Store result.
            result = (IMemoryValue)resultObject;
            step.SetRuntimeData(keyName, result);
            step.RemoveRuntimeData(evaluationKeyName);
            return true;
        }

        /// <summary>
        /// Evaluates the given <paramref name="call"/> using the internal evaluator.
        /// </summary>
        /// <param name="call">Call to evaluate.</param>
        /// <param name="keyName">Key name used to store runtime data.</param>
        /// <param name="step">Current interpreter step for storing runtime values.</param>
        /// <param name="context">Interpreter context.</param>
        /// <param name="result">Returns the result when evaluated and not completed yet.</param>
        /// <returns>True, if evaluation is completed.</returns>
        public static bool TryEvaluateParameters(this IKrlCall call, string keyName, IMutableInterpreterStep step, IInterpreterContext context, out object[] result)
        {
            if (step.RuntimeData.TryGetValue<object[]>(keyName, out result))
            {
                return true;
            }
            var evaluationKeyName = keyName + "Evaluation";
            if (!step.RuntimeData.TryGetValue<IEvaluateProcessor>(evaluationKeyName, out var evaluation))
            {
                // Build evaluation.
                evaluation = new CallParameterEvaluation(call, context.Evaluator, context.Interpreter.SystemCallManager);
                step.SetRuntimeData(evaluationKeyName, evaluation);
            }
            // Evaluated through the whole context, unlike the other overloads which take its
            // parts.
            if (!evaluation.TryGetValue(context, out var resultObject))
            {
                return false;
            }
            // Store result.
            result = (object[])resultObject;
            step.SetRuntimeData(keyName, result);
            step.RemoveRuntimeData(evaluationKeyName);
            return true;
        }

        /// <summary>
        /// Converts the value (of .NET type double) to a type.
        /// </summary>
        /// <param name="result">Result value to convert.</param>
        /// <param name="dataType">Type to convert to (if expression is real and data type integer).</param>
        /// <returns>Converted value.</returns>
        private static object ConvertToType(object result, IKrlDataType dataType)
        {
            // Rounds half away from zero rather than .NET's default banker's rounding: 2.5 gives 3
            // and 1.5 gives 2; values outside the int range do not fit the cast.
            if (result is double d && dataType.IsInt())
            {
                return (int)Math.Round(d, MidpointRounding.AwayFromZero);
            }
            if (result is int && dataType.IsReal())
            {
                return Convert.ChangeType(result, TypeCode.Double);
            }
            // Every other combination is returned unchanged.
            return result;
        }
    }
}
