/*
 * Works out what is known about variables inside the branches of a KRL IF statement. Initialize
 * creates child scopes of the outer scope for the THEN branch and, when an ELSE exists, for the
 * ELSE branch. It narrows their variable ranges from the supplied ranges. Then, for a condition
 * without a right operand, it descends through logical expression, addition, multiplication, unary
 * and negation to mark plain identifiers as assumed TRUE or FALSE. Any level holding more than one
 * operand or a sign stops the descent, so only bare identifier conditions yield assumptions.
 * ElseScope is only assigned when the statement has an ELSE branch.
 */
namespace BelneVel.Krl2.Analysers.ControlFlow
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.ControlFlow;
    using BelneVel.Krl2.ObjectModel;

    internal class IfScopeInitializer
    {
        /// <summary>
        /// Parent scope from which both branch scopes are created; never null after construction.
        /// </summary>
        private readonly VariableScope outerScope;

        public IfScopeInitializer(VariableScope scope)
        {
            this.outerScope = scope ?? throw new ArgumentNullException(nameof(scope));
        }

        public VariableScope IfScope { get; private set; }
        public VariableScope ElseScope { get; private set; }

        public void Initialize(IKrlIf ifStatement, VariableRange[] variableRanges)
        {
            // The condition's KRL text labels both scopes, e.g. a condition printed as flag gives
            // "IF flag THEN" and "ELSE (flag)".
            string expressionString = ifStatement.Expression.ToKrl();

            this.IfScope = this.outerScope.CreateScope($"IF {expressionString} THEN");

            if (ifStatement.Else != null)
            {
                this.ElseScope = this.outerScope.CreateScope($"ELSE ({expressionString})");
            }

            // The branch scopes must exist before this call and the assumption step, because both
            // write into IfScope and ElseScope.
            this.InitializeVariableRanges(variableRanges);

            // A condition with a right operand contributes only through the supplied ranges.
            if (ifStatement.Expression.RightOperand == null)
            {
                this.InitializeScope(ifStatement.Expression.LeftOperand);
            }
        }

        /// <summary>
        /// The IF variable is narrowed to the intersection of its valid range and the condition's
        /// range, but only for a range marked valid. The ELSE variable is narrowed to the part of
        /// its own range outside that same intersection, whether or not the range is valid.
        /// ValidRange and InitialRange both receive the narrowed value. A variable the IF scope
        /// cannot get or create is skipped on both sides.
        /// </summary>
        private void InitializeVariableRanges(IEnumerable<VariableRange> variableRanges)
        {
            foreach (var vr in variableRanges)
            {
                if (this.IfScope.TryGetOrCreateVariable(vr.VariableName, out var ifVar))
                {
                    var intersection = ifVar.ValidRange.Intersect(vr.Range);

                    if (vr.IsValid)
                    {
                        ifVar.ValidRange = intersection;
                        ifVar.InitialRange = intersection;
                    }

                    if (this.ElseScope != null
                        && this.ElseScope.TryGetOrCreateVariable(vr.VariableName, out var elseVar))
                    {
                        Range elseRange = elseVar.ValidRange.Intersect(intersection.Invert());
                        elseVar.ValidRange = elseRange;
                        elseVar.InitialRange = elseRange;
                    }
                }
            }
        }

        private void InitializeScope(IKrlLogicalExpression expression)
        {
            // Each operand i uses operator i; the last operand reuses the final operator. A
            // condition that mixes different operators gives no assumptions.
            Debug.Assert(expression.Operands.Count > 0);
            // Example: a AND b AND c has operands a, b, c and operators AND, AND. The loop handles
            // a and b, and the call after it gives c the last AND, so all three are assumed TRUE
            // in the IF scope. a AND b OR c has two operator types and yields nothing.
            if (expression.Operands.Count > 1)
            {
                if (expression.Operators.Select(op => op.OperatorType).Distinct().Count() > 1)
                {
                    return;
                }

                LogicalOperatorType logicalOperator = LogicalOperatorType.None;

                for (int i = 0; i < expression.Operators.Count; ++i)
                {
                    logicalOperator = expression.Operators[i].OperatorType;
                    this.InitializeScope(expression.Operands[i], logicalOperator);
                }

                this.InitializeScope(expression.Operands.Last(), logicalOperator);
            }
            else
            {
                this.InitializeScope(expression.Operands[0]);
            }
        }

        /// <summary>
        /// For OR every operand must be FALSE when the ELSE branch runs; for AND every operand must
        /// be TRUE in the IF branch. Any other operator type leaves both scopes untouched.
        /// </summary>
        private void InitializeScope(IKrlAddition operand, LogicalOperatorType logicalOperator)
        {
            if (logicalOperator == LogicalOperatorType.Or)
            {
                this.InitializeScope(operand, this.ElseScope, assumedValue: false);
            }

            if (logicalOperator == LogicalOperatorType.And)
            {
                this.InitializeScope(operand, this.IfScope, assumedValue: true);
            }
        }

        private void InitializeScope(IKrlAddition addition, VariableScope scope, bool assumedValue)
        {
            // ElseScope is null without an ELSE, so an OR condition then adds nothing.
            if (scope == null)
            {
                return;
            }

            if (addition.Operands.Count > 1)
            {
                return;
            }

            this.InitializeScope(addition.Operands[0], scope, assumedValue);
        }

        private void InitializeScope(IKrlAddition addition)
        {
            if (addition.Operands.Count > 1)
            {
                return;
            }

            this.InitializeScope(addition.Operands[0]);
        }

        private void InitializeScope(IKrlMultiplication multiplication)
        {
            if (multiplication.Operands.Count > 1)
            {
                return;
            }

            this.InitializeScope(multiplication.Operands[0]);
        }

        private void InitializeScope(IKrlMultiplication multiplication, VariableScope scope, bool assumedValue)
        {
            if (multiplication.Operands.Count > 1)
            {
                return;
            }

            this.InitializeScope(multiplication.Operands[0], scope, assumedValue);
        }

        private void InitializeScope(IKrlUnary unary)
        {
            // A sign before the term means it is no bare boolean identifier, so the descent stops.
            if (unary.Signs.Count > 0)
            {
                return;
            }

            this.InitializeScope(unary.Negation);
        }

        private void InitializeScope(IKrlUnary unary, VariableScope scope, bool assumedValue)
        {
            if (unary.Signs.Count > 0)
            {
                return;
            }

            this.InitializeScope(unary.Negation, scope, assumedValue);

        }

        /// <summary>
        /// Single-operand path: the IF scope assumes the identifier's value and the ELSE scope,
        /// when present, the opposite. A Confirmed variable keeps its state; if the IF variable is
        /// Confirmed, the ELSE variable is not touched either.
        /// </summary>
        private void InitializeScope(IKrlNegation negation)
        {
            if (negation.Term is IKrlIdentifierReference identifierReference
                && this.IfScope.TryGetOrCreateVariable(identifierReference, out var ifVar))
            {
                if (ifVar.State == VariableStates.Confirmed)
                {
                    return;
                }

                bool assumedValue = true;

                // Each NOT flips the value: NOT flag is assumed FALSE in the IF scope and TRUE in
                // the ELSE scope, while NOT NOT flag is TRUE again.
                foreach (var _ in negation.Operators.Where(op => op.IsNot()))
                {
                    assumedValue = !assumedValue;
                }

                ifVar.Assume(assumedValue);

                if (this.ElseScope != null
                    && this.ElseScope.TryGetOrCreateVariable(identifierReference, out var elseVar))
                {
                    if (elseVar.State == VariableStates.Confirmed)
                    {
                        return;
                    }

                    elseVar.Assume(!assumedValue);
                }
            }
        }

        /// <summary>
        /// Multi-operand path: assumedValue arrives as TRUE for AND or FALSE for OR and is flipped
        /// once per NOT. For example, a OR NOT b assumes a FALSE and b TRUE in the ELSE scope.
        /// </summary>
        private void InitializeScope(IKrlNegation negation, VariableScope scope, bool assumedValue)
        {
            if (negation.Term is IKrlIdentifierReference identifierReference
                && scope.TryGetOrCreateVariable(identifierReference, out var variable))
            {
                if (variable.State == VariableStates.Confirmed)
                {
                    return;
                }

                foreach (var _ in negation.Operators.Where(op => op.IsNot()))
                {
                    assumedValue = !assumedValue;
                }

                variable.Assume(assumedValue);
            }
        }
    }
}
