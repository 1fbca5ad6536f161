/*
 * Base class for evaluators that must produce a value of one target type. Each CreateEvaluation
 * overload accepts its expression level only when it has a single operand and no operator. It then
 * passes that operand to the overload matching its type, until a unary node reaches the abstract
 * overload each subclass supplies. Any compound form, such as a comparison, a logical combination,
 * a sum or a product, throws an EvaluationException naming TargetTypeName.
 */
using System;
using JetBrains.Annotations;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
    internal abstract class TypedEvaluator : ITypedEvaluator
    {
        protected TypedEvaluator([NotNull] IEvaluator mainEvaluator)
        {
            MainEvaluator = mainEvaluator ?? throw new ArgumentNullException(nameof(mainEvaluator));
        }

        public abstract string TargetTypeName { get; }

        public virtual IEvaluateProcessor CreateEvaluation(IKrlExpression expression)
        {
            // A comparison like a == b has a right operand and an operator, so it is rejected.
            if (expression.RightOperand != null || expression.Operator.OperatorType != EqualityOperatorType.None)
            {
                throw new EvaluationException(
                    "An expression with two operands can not be evaluated to a value of type " + TargetTypeName);
            }

            return CreateEvaluation(expression.LeftOperand);
        }

        public virtual IEvaluateProcessor CreateEvaluation(IKrlLogicalExpression logicalExpression)
        {
            // Rejects two or more operands or any logical operator; a single operand passes
            // through.
            if (logicalExpression.Operands.Count > 1 || logicalExpression.Operators.Count > 0)
            {
                throw new EvaluationException(
                    "A logical expression can not be evaluated to a value of type " + TargetTypeName);
            }

            return CreateEvaluation(logicalExpression.Operands[0]);
        }

        public virtual IEvaluateProcessor CreateEvaluation(IKrlAddition addition)
        {
            // "x" alone passes on to its operand; "x + y" has two operands and throws.
            if (addition.Operands.Count == 1)
            {
                return CreateEvaluation(addition.Operands[0]);
            }

            throw new EvaluationException("A addition can not be evaluated to a value of type " + TargetTypeName);
        }

        [NotNull]
        protected IEvaluator MainEvaluator { get; }

        protected virtual IEvaluateProcessor CreateEvaluation(IKrlMultiplication multiplication)
        {
            if (multiplication.Operands.Count == 1)
            {
                return CreateEvaluation(multiplication.Operands[0]);
            }

            throw new EvaluationException(
                "A multiplication can not be evaluated to a value of type " + TargetTypeName);
        }

        /// <summary>
        /// Each subclass decides how a unary node becomes a value of its target type.
        /// </summary>
        protected abstract IEvaluateProcessor CreateEvaluation([NotNull] IKrlUnary unary);

        /// <summary>
        /// Helper for subclasses: resolves an identifier reference to a value of type T through
        /// IdReferenceEvaluator, using MainEvaluator.
        /// </summary>
        protected IEvaluateProcessor CreateEvaluation<T>([NotNull] IKrlIdentifierReference idReference)
        {
            return IdReferenceEvaluator.EvaluateToValue<T>(idReference, MainEvaluator);
        }
    }
}
