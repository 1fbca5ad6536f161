/*
 * Derives a value from one child evaluation. Once the child delivers, its result is converted to T
 * and passed to the supplied function, together with an EvaluationCalculationContext holding the
 * call resolver, memory access and requester. The result is cached after the first success. A
 * child that cannot deliver yet makes the whole evaluation report false, so the caller retries.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
    internal class CalculatedEvaluation<T> : IEvaluateProcessor
    {
        private readonly IEvaluateProcessor child;
        /// <summary>
        /// Receives the converted child value and the context; its return value becomes the cached
        /// result.
        /// </summary>
        private readonly Func<T, EvaluationCalculationContext, object> calculate;
        private bool calculated;
        private object calculatedResult;

        public CalculatedEvaluation(IEvaluateProcessor child, IKrlNode expression, Func<T, EvaluationCalculationContext, object> calculate)
        {
            Expression = expression;
            this.child = child;
            this.calculate = calculate;
        }

        public bool TryGetValue(ICallResolver callResolver, IMemoryAccess memoryAccess, IRequester requester, out object value)
        {
            if (this.calculated)
            {
                value = this.calculatedResult;
                return true;
            }

            if (!this.child.TryGetValue(callResolver, memoryAccess, requester, out var childValue))
            {
                value = null;
                return false;
            }

            T convertedValue = ConvertType(childValue);
            this.calculatedResult = this.calculate(convertedValue, new EvaluationCalculationContext(callResolver, memoryAccess, requester));
            this.calculated = true;
            value = this.calculatedResult;
            return true;
        }

        public IKrlNode Expression { get; }

        public override string ToString()
        {
            return this.calculated
                ? $"CalculatedEvaluation<{typeof(T).Name}> -> Expression: {this.Expression?.ToKrl()}, Result: {calculatedResult}"
                : $"CalculatedEvaluation<{typeof(T).Name}> -> Expression: {this.Expression?.ToKrl()}, NotCalculated";
        }

        /// <summary>
        /// A value already of type T is unboxed directly. For a nullable T the value is cast as is,
        /// so null stays null. Everything else goes through KrlConvert.ChangeType.
        /// </summary>
        private static T ConvertType(object value)
        {
            if (value is T)
            {
                return (T)value;
            }

            if (Nullable.GetUnderlyingType(typeof(T)) != null)
            {
                return (T)value;
            }

            return KrlConvert.ChangeType<T>(value);
        }
    }
}
