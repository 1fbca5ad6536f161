/*
 * Carries the outcome of evaluating a KRL term: a status and, on success, the computed value,
 * whose runtime type tells callers whether they got a bool or an int. The shared failure results
 * keep a null Value, so code that receives one of them finds no usable operand.
 */
using System;
using System.Diagnostics;

namespace BelneVel.Krl2.ControlFlow
{
    [DebuggerDisplay("{ResultType}, Value={Value}")]
    public struct EvaluationResult
    {
        public static EvaluationResult DivisionByZero { get; } = new EvaluationResult {ResultType = ResultType.DivisionByZero};
        public static EvaluationResult InvalidExpression { get; } = new EvaluationResult {ResultType = ResultType.InvalidExpression};
        public static EvaluationResult NotPossible { get; } = new EvaluationResult {ResultType = ResultType.EvaluationNotPossible};

        public EvaluationResult(object value)
        {
            Value = value;
            ResultType = ResultType.EvaluationSuccessful;
        }

        public ResultType ResultType { get; set; }
        public object Value { get; set; }

        public Type ValueType
        {
            get
            {
                return Value?.GetType();
            }
        }

        public bool Failed()
        {
            return !Succeeded();
        }

        public bool Succeeded()
        {
            return ResultType == ResultType.EvaluationSuccessful;
        }

        public bool Succeeded<T>(out T value)
        {
            var storedValue = Value;
            // The match is on the exact boxed type: a stored int asked for as long gives false and
            // default(long).
            if(ResultType == ResultType.EvaluationSuccessful && storedValue is T)
            {
                value = (T)storedValue;
                return true;
            }

            value = default(T);
            return false;
        }
    }
}
