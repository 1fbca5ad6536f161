/*
 * Evaluates the argument list of a call into an object array in parameter order. The constructor
 * resolves the signature, either from the called function or from the system call manager. It
 * pairs each argument with its parameter's passing mode, name and type, and builds one evaluation
 * per argument up front. TryGetValue then evaluates the arguments in order and caches the array on
 * success. When ForwardExceptionsToParameter is set, it stores an argument's exception in that
 * argument's slot instead of throwing.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
    internal class CallParameterEvaluation : IEvaluateProcessor
    {
        private readonly List<IEvaluateProcessor> argumentsEvaluation;
        private readonly IKrlCall call;
        private readonly ISystemCallManager systemCallManager;
        private bool calculated;
        private object calculatedResult;

        public CallParameterEvaluation(IKrlCall call, IEvaluator evaluator, ISystemCallManager systemCallManager)
        {
            if (call == null)
            {
                throw new ArgumentNullException(nameof(call));
            }

            this.call = call;
            this.systemCallManager = systemCallManager;
            this.argumentsEvaluation = new List<IEvaluateProcessor>();
            // GetCallArguments yields the last argument first, and each evaluation is inserted at
            // index 0, which restores source order: arguments a, b, c arrive as c, b, a and end up
            // as [a, b, c].
            foreach (var callArgument in this.GetCallArguments(call))
            {
                IEvaluateProcessor evaluation = CreateEvaluation(callArgument, evaluator);
                this.argumentsEvaluation.Insert(0, evaluation);
            }

            this.calculated = false;
        }

        /// <summary>
        /// When true, an exception thrown while evaluating an argument becomes that argument's
        /// value and evaluation goes on with the next one; when false, the exception propagates.
        /// </summary>
        internal bool ForwardExceptionsToParameter { get; set; }

        public bool TryGetValue(ICallResolver callResolver, IMemoryAccess memoryAccess, IRequester requester, out object value)
        {
            if (this.calculated)
            {
                value = this.calculatedResult;
                return true;
            }

            value = null;
            List<object> argumentValues = new List<object>(this.argumentsEvaluation.Count);
            // A pending argument returns false and drops the values collected so far; the next
            // call starts again from the first argument.
            foreach (var argumentEvaluation in this.argumentsEvaluation)
            {
                try
                {
                    if (!argumentEvaluation.TryGetValue(callResolver, memoryAccess, requester, out object argumentValue))
                    {
                        return false;
                    }

                    argumentValues.Add(argumentValue);
                }
                catch (Exception e)
                {
                    if (!ForwardExceptionsToParameter)
                    {
                        throw;
                    }

                    argumentValues.Add(e);
                }
            }

            this.calculatedResult = argumentValues.ToArray();
            this.calculated = true;
            value = this.calculatedResult;

            return true;
        }

        public override string ToString()
        {
            return this.calculated
                ? "CallParameterEvaluation -> Expression: " + this.call.ToKrl() + ", Result: " + string.Join(", ", (object[])calculatedResult)
                : "CallParameterEvaluation -> Expression: " + this.call.ToKrl() + ", NotCalculated";
        }

        /// <summary>
        /// An empty argument yields null at once. A by-reference argument must be a plain
        /// identifier and is evaluated to its memory value with the system requester. Any other
        /// argument is evaluated as an expression of the parameter's type.
        /// </summary>
        private static IEvaluateProcessor CreateEvaluation(CallArgument callArgument, IEvaluator evaluator)
        {
            IKrlExpression expression = callArgument.Expression;
            if (expression.IsEmptyExpression())
            {
                return new CompletedEvaluation(null, expression);
            }

            if (callArgument.CallByReference)
            {
                if (!expression.TryGetIdentifierReference(out var idReference))
                {
                    throw InterpreterException.Unknown($"Expression is not allowed for out parameter \"{callArgument.ParameterName}\".");
                }

                return IdReferenceEvaluator.EvaluateToMemoryValue((IdReference)idReference, Requesters.System, evaluator);
            }

            return evaluator.CreateEvaluation(expression, GetDataType(expression, callArgument));
        }

        /// <summary>
        /// A parameter described only by a .NET type has no KrlType, so the argument's own
        /// resulting type is used instead.
        /// </summary>
        private static IKrlDataType GetDataType(IKrlExpression expression, CallArgument callArgument)
        {
            if (callArgument.KrlType == null || callArgument.KrlType.IsUnknown())
            {
                return expression.GetResultingType();
            }

            return callArgument.KrlType;
        }

        /// <summary>
        /// A parameter that is not passed by value counts as by reference. The signature's
        /// parameter i is paired with argument i, walking from the last index down.
        /// </summary>
        private IEnumerable<CallArgument> GetCallArguments(IKrlCall value)
        {
            ISignatureInfoProvider signatureInfo = this.GetSignatureInfo(value);
            for (var i = value.Arguments.Count - 1; i >= 0; i--)
            {
                var parameterInfo = signatureInfo.GetParameterAt(i);
                if (parameterInfo.KrlType != null)
                {
                    yield return new CallArgument(value.Arguments[i], !parameterInfo.CallByValue, parameterInfo.Name, parameterInfo.KrlType);
                }
                else
                {
                    yield return new CallArgument(value.Arguments[i], !parameterInfo.CallByValue, parameterInfo.Name, parameterInfo.DotNetType);
                }
            }
        }

        /// <summary>
        /// A function found in the program is checked before the system call manager; if neither
        /// resolves the call, an exception is thrown.
        /// </summary>
        private ISignatureInfoProvider GetSignatureInfo(IKrlCall value)
        {
            var function = value.GetCalledFunction();
            if (function != null)
            {
                return new FunctionSignatureInfoProvider(function);
            }

            var systemSignatureInfo = systemCallManager.GetSignatureInfo(value.FunctionName);
            if (systemSignatureInfo != null)
            {
                return systemSignatureInfo;
            }

            throw InterpreterException.Unknown($"Function {value.ToKrl()} could not be resolved.");
        }

        /// <summary>
        /// Each instance carries either a KrlType or a DotNetType, depending on which constructor
        /// built it; the other property stays null.
        /// </summary>
        private class CallArgument
        {
            public CallArgument(IKrlExpression expression, bool callByReference, string parameterName, IKrlDataType krlType)
            {
                this.Expression = expression;
                this.CallByReference = callByReference;
                this.ParameterName = parameterName;
                this.KrlType = krlType;
            }

            public CallArgument(IKrlExpression expression, bool callByReference, string parameterName, Type dotNetType)
            {
                this.Expression = expression;
                this.CallByReference = callByReference;
                this.ParameterName = parameterName;
                this.DotNetType = dotNetType;
            }

            public bool CallByReference { get; }

            public Type DotNetType { get; }

            public IKrlExpression Expression { get; }

            public IKrlDataType KrlType { get; }

            public string ParameterName { get; }
        }
    }
}
