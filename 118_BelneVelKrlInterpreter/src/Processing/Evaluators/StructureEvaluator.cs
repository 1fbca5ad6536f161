/*
 * Evaluates geometric and multiplicative KRL expressions to structure values. A geometric
 * expression with two operands converts both results to Frame and multiplies them, and a
 * multiplication with several operands is handed to FrameMultiplicationEvaluation. An operand or
 * unary resolves to a variable read as IStructure, an aggregate built lazily against memory, a
 * call, or a bracketed sub-expression. Any other shape throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Types;

namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
    internal class StructureEvaluator : TypedEvaluator, ITypedGeometricEvaluator
    {
        public override string TargetTypeName { get; } = "IStructure";

        public StructureEvaluator(IEvaluator mainEvaluator, IKrlDataType expectedTargetType)
            : base(mainEvaluator)
        {
        }

        public IEvaluateProcessor CreateEvaluation(IKrlGeometricExpression expression)
        {
            // With no right operand there is nothing to combine, so the left operand's evaluation
            // is returned unchanged.
            if (expression.RightOperand == null)
            {
                return this.CreateEvaluation(expression.LeftOperand);
            }

            var leftEvaluation = this.CreateEvaluation(expression.LeftOperand);
            var rightEvaluation = this.CreateEvaluation(expression.RightOperand);
            return new CalculatedListEvaluation<Structure>(
                new List<IEvaluateProcessor> { leftEvaluation, rightEvaluation },
                expression,
                (list, r) => { return list[0].ConvertTo<Frame>() * list[1].ConvertTo<Frame>(); });
        }

        public IEvaluateProcessor CreateEvaluation(IKrlGeometricOperand geometricOperand)
        {
            if (geometricOperand.TryGetIdentifierReference(out var idReference))
            {
                return this.CreateEvaluation<IStructure>(idReference);
            }

            if (geometricOperand.TryGetAggregate(out var aggregate))
            {
                // CreateType needs memory access, which only the calculation context supplies. The
                // lazy wrapper builds the Structure once and then reuses it.
                return new LazyCompletedEvaluation(c => aggregate.CreateType<Structure>(c.MemoryAccess), geometricOperand);
            }

            if (geometricOperand.TryGetCall(out var call))
            {
                return new CallEvaluation(call);
            }

            throw new NotSupportedException($"The type {geometricOperand.GetType().FullName} is not supported.");
        }

        protected override IEvaluateProcessor CreateEvaluation(IKrlMultiplication multiplication)
        {
            if (multiplication.Operands.Count == 1)
            {
                return this.CreateEvaluation(multiplication.Operands[0]);
            }

            // Each operand goes through the unary overload, so aggregates, variables, calls and
            // brackets are all accepted as factors.
            var evaluations = multiplication.Operands.Select(this.CreateEvaluation).ToList();
            return new FrameMultiplicationEvaluation(evaluations, multiplication);
        }

        protected override IEvaluateProcessor CreateEvaluation(IKrlUnary unary)
        {
            if (unary.TryGetAggregate(out var aggregate))
            {
                // As in the geometric operand case, the aggregate is built on first evaluation
                // from the context's memory access and then cached.
                return new LazyCompletedEvaluation(c => aggregate.CreateType<Structure>(c.MemoryAccess), unary);
            }

            // 2. maybe the unary is a variable --> evaluate it
            if (unary.TryGetIdentifierReference(out var idReference))
            {
                return this.CreateEvaluation<IStructure>(idReference);
            }

            if (unary.TryGetCall(out var call))
            {
                return new CallEvaluation(call);
            }

            // Only an unsigned unary that matched nothing above reaches its negation term. A
            // signed one goes on to the exception.
            if (unary.Signs.Count == 0)
            {
                return this.CreateEvaluation(unary.Negation);
            }

            throw new EvaluationException("IKrlUnary can not be evaluated to an IStructure value");
        }

        protected IEvaluateProcessor CreateEvaluation(IKrlNegation negation)
        {
            if (negation.Term is IKrlExpressionWithBrackets)
            {
                // The bracketed term is evaluated as a whole expression, so it can hold a full
                // frame multiplication.
                return this.CreateEvaluation((IKrlExpression)negation.Term);
            }
            throw new EvaluationException("IKrlNegation can not be evaluated to an IStructure value");
        }
    }
}
