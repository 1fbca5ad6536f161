using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
	/// <summary>
	/// Evaluates the single argument of a string-length call once and caches the result as a
	/// one-element object array.
	/// </summary>
	internal class StrLenParameterEvaluation : IEvaluateProcessor
    {
        private readonly IEvaluateProcessor argumentEvaluation;
        private readonly IKrlCall call;
        private readonly ISystemCallManager systemCallManager;
        private bool calculated;
        private object calculatedResult;

        public StrLenParameterEvaluation(IKrlCall call, IEvaluator evaluator, ISystemCallManager systemCallManager)
        {
            if (call == null)
            {
                throw new ArgumentNullException(nameof(call));
            }
            this.call = call;
            this.systemCallManager = systemCallManager;

            // Exactly one argument is required, and a call with any other count is rejected at
            // construction.
            if (call.Arguments.Count != 1)
            {
                throw new InvalidOperationException("Unexpected argument count for StrLen.");
            }
            var parameterInfo = this.GetSignatureInfo(call).GetParameterAt(0);
            this.argumentEvaluation = CreateEvaluation(call.Arguments[0], parameterInfo.KrlType, evaluator);

            this.calculated = false;
        }

        public bool TryGetValue(
            ICallResolver callResolver,
            IMemoryAccess memoryAccess,
            IRequester requester,
            out object value)
        {
            // we store the result of the calculation of the parameters in the calculatedResult field. If it is set, we already calculated everything so we can simply return the result.
            // also, we have to ensure that the parameters for call-by-value parameters are only calculated once, so even if this is called multiple times (maybe even with different
            // call-by-reference parameter), then the values are copied only once (because we just use them from the result array since we already calculated everything).
            if (this.calculated)
            {
                value = this.calculatedResult;
                return true;
            }

            value = null;
            var results = new List<object>(1);
            try
            {
                // When the argument is not ready, nothing is cached, so a later call retries the
                // evaluation.
                if (!this.argumentEvaluation.TryGetValue(callResolver, memoryAccess, requester, out var result))
                {
                    return false;
                }
                results.Add(result);
            }
            catch (Exception ex)
            {
                // A thrown exception is stored in place of the value, so the caller finds it in
                // the result array instead of the throw propagating.
                results.Add(ex);
            }
            this.calculatedResult = results.ToArray();
            this.calculated = true;
            value = this.calculatedResult;
            return true;
        }

        public override string ToString()
        {
            if (this.calculated)
            {
                return $"CallParameterEvaluation -> Expression: {this.call.ToKrl()}, Result: {string.Join(", ", this.calculatedResult)}";
            }

            return $"CallParameterEvaluation -> Expression: {this.call.ToKrl()}, NotCalculated";
        }

        private static IEvaluateProcessor CreateEvaluation(IKrlExpression expression, IKrlDataType krlType, IEvaluator evaluator)
        {
            if (expression.IsEmptyExpression())
            {
                return new CompletedEvaluation(null, expression);
            }

            // An identifier is read as an array and yields null when uninitialized, so the length
            // can be taken from a variable that has never been assigned.
            if (expression.TryGetIdentifierReference(out var idReference))
            {
                return IdReferenceEvaluator.EvaluateToValueOrDefault<IArray>(idReference, evaluator);
            }

            return evaluator.CreateEvaluation(expression, krlType);
        }

        private ISignatureInfoProvider GetSignatureInfo(IKrlCall value)
        {
            // A user-defined function takes precedence over a system call that has the same name.
            var function = value.GetCalledFunction();
            if (function != null)
            {
                return new FunctionSignatureInfoProvider(function);
            }

            var info = this.systemCallManager.GetSignatureInfo(value.FunctionName);
            if (info != null)
            {
                return info;
            }

            throw Exceptions.InterpreterException.Unknown($"Function {value.ToKrl()} could not be resolved.");
        }
    }
}
