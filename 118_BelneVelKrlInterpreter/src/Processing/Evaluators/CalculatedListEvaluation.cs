/*
 * Works like CalculatedEvaluation but over a list of children. Each child is asked in order, and
 * only when all of them have a value are the results converted to T and handed together to the
 * calculation function. BooleanEvaluator uses it to fold AND/OR chains. The first successful
 * result is cached for later calls.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
    internal class CalculatedListEvaluation<T> : IEvaluateProcessor
    {
        private readonly IList<IEvaluateProcessor> children;

        private readonly Func<IList<T>, EvaluationCalculationContext, object> calculate;

        private bool calculated;
        private object calculatedResult;

        public CalculatedListEvaluation(IList<IEvaluateProcessor> children, IKrlNode expression, Func<IList<T>, EvaluationCalculationContext, object> calculate)
        {
            Expression = expression;
            this.children = children;
            this.calculate = calculate;
        }

        /// <summary>
        /// Stops at the first child that cannot deliver and discards the values gathered so far, so
        /// the next call asks every child again from the start.
        /// </summary>
        public bool TryGetValue(ICallResolver callResolver,  IMemoryAccess memoryAccess, IRequester requester, out object value)
        {
            if (this.calculated)
            {
                value = this.calculatedResult;
                return true;
            }

            List<object> childResults = new List<object>(this.children.Count);
            foreach (var child in this.children)
            {
                if (!child.TryGetValue(callResolver, memoryAccess, requester, out var childValue))
                {
                    value = null;
                    return false;
                }

                childResults.Add(childValue);
            }

            this.calculatedResult = this.calculate(ConvertToArray(childResults), new EvaluationCalculationContext(callResolver, memoryAccess, requester));
            this.calculated = true;
            value = this.calculatedResult;
            return true;
        }

        public IKrlNode Expression { get; }

        public override string ToString()
        {
            return this.calculated
                ? $"CalculatedListEvaluation<{typeof(T).Name}> -> Expression: {this.Expression?.ToKrl()}, Result: {calculatedResult}"
                : $"CalculatedListEvaluation<{typeof(T).Name}> -> Expression: {this.Expression?.ToKrl()}, NotCalculated";
        }

        /// <summary>
        /// Keeps child order: element i of the array is the converted result of child i.
        /// </summary>
        private static T[] ConvertToArray(List<object> childResults)
        {
            var result = new T[childResults.Count];
            int i = 0;
            foreach (object value in childResults)
            {
                result[i] = ConvertType(value);
                ++i;
            }

            return result;
        }

        /// <summary>
        /// Unlike CalculatedEvaluation, values of another type go through the framework's
        /// Convert.ChangeType, so for a bool T a boxed int 1 becomes true and 0 becomes false.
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

            return (T)Convert.ChangeType(value, typeof(T));
        }
    }
}
