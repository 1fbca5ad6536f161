/*
 * Evaluates KRL expression trees to constant bool or int values, and reports unknown values or
 * type mismatches as failed results instead of throwing. Evaluate(IKrlTerm) handles the leaves and
 * hands nested expressions on. Each other Evaluate overload evaluates its first child, then folds
 * the remaining children left to right through the Compute overload that matches the operator's
 * type, pairing operand i with operator i-1. Identifiers go through the optional resolver given at
 * construction, so without one every identifier reference yields NotPossible. Null nodes throw
 * ArgumentNullException, and unknown members in the arithmetic, comparison and unary operator
 * switches throw ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.ControlFlow
{
    public class ExpressionEvaluator : IExpressionEvaluator
    {
        /// <summary>
        /// Leaves VariableResolver null, so only expressions built from literal constants can
        /// succeed.
        /// </summary>
        public ExpressionEvaluator()
            : this(null)
        {
        }

        public ExpressionEvaluator([CanBeNull] IVariableResolver variableResolver)
        {
            VariableResolver = variableResolver;
        }
                
        /// <summary>
        /// Term kinds other than the four checked below give NotPossible rather than an exception.
        /// </summary>
        public EvaluationResult Evaluate(IKrlTerm term)
        {
            if (term == null) throw new ArgumentNullException(nameof(term));
            
            if (term is ConstantBool constantBool)
            {
                return new EvaluationResult(constantBool.Value) {ResultType = ResultType.EvaluationSuccessful};
            }
            
            // 12
            if (term is ConstantInteger constantInteger)
            {
                return new EvaluationResult(constantInteger.Value) {ResultType = ResultType.EvaluationSuccessful};
            }

            // W
            if (term is IdReference idReference)
            {
                return ResolveVariable(idReference);
            }

            if (term is IKrlExpression expression)
            {
                // The pattern variable is typed IKrlExpression, so this call binds to the
                // comparison overload below, not back to this method.
                return Evaluate(expression);
            }
            
            return EvaluationResult.NotPossible;
        }
        
        //Krl2.ObjectModel.LogicalExpression
        public EvaluationResult Evaluate(IKrlLogicalExpression logicalExpression)
        {
            if (logicalExpression == null) throw new ArgumentNullException(nameof(logicalExpression));
            
            // Every operand is evaluated, even when a false left side already decides an AND, so
            // an unresolvable later operand still fails the whole expression.
            var result = Evaluate(logicalExpression.Operands[0]);
            if (result.Failed() || logicalExpression.Operands.Count == 1)
            {
                return result;
            }

            for (var index = 1; index < logicalExpression.Operands.Count; index++)
            {
                var nextOperandResult = Evaluate(logicalExpression.Operands[index]);
                if (nextOperandResult.Failed())
                {
                    return nextOperandResult;
                }

                // The operator at index-1 sits between operands index-1 and index, so A OR B AND C
                // folds as (A OR B) AND C, with no precedence inside one node.
                result = Compute(result, nextOperandResult, logicalExpression.Operators[index - 1].OperatorType);
                if (result.Failed())
                {
                    return result;
                }
            }

            return result;
        }

        public EvaluationResult Evaluate(IKrlMultiplication multiplication)
        {
            if (multiplication == null) throw new ArgumentNullException(nameof(multiplication));

            var result = Evaluate(multiplication.Operands[0]);
            if (result.ResultType != ResultType.EvaluationSuccessful)
            {
                return result;
            }

            if (multiplication.Operands.Count == 1)
            {
                return result;
            }

            // Each step folds into the running result: 2 * 3 / 4 gives (2 * 3) / 4 = 1 under
            // integer division.
            for (var index = 1; index < multiplication.Operands.Count; index++)
            {
                var nextOperandResult = Evaluate(multiplication.Operands[index]);
                result = Compute(result, nextOperandResult, multiplication.Operators[index - 1].OperatorType);
            }

            return result;
        }

        public EvaluationResult Evaluate(IKrlAddition addition)
        {
            if (addition == null) throw new ArgumentNullException(nameof(addition));

            // Operands must hold at least one item, and Operators one fewer than Operands.
            var result = Evaluate(addition.Operands[0]);
            if (result.ResultType != ResultType.EvaluationSuccessful)
            {
                return result;
            }

            if (addition.Operands.Count == 1)
            {
                return result;
            }

            for (var index = 1; index < addition.Operands.Count; index++)
            {
                var nextOperandResult = Evaluate(addition.Operands[index]);
                if (nextOperandResult.ResultType != ResultType.EvaluationSuccessful)
                {
                    return nextOperandResult;
                }

                // The fold runs left to right: 10 - 3 + 2 gives (10 - 3) + 2 = 9, not 10 - 5.
                result = Compute(result, nextOperandResult, addition.Operators[index - 1].OperatorType);
            }

            return result;
        }

        public EvaluationResult Evaluate(IKrlUnary unary)
        {
            if (unary == null) throw new ArgumentNullException(nameof(unary));

            var result = Evaluate(unary.Negation);
            if (result.ResultType != ResultType.EvaluationSuccessful)
            {
                return result;
            }

            if (unary.Signs.Count == 0)
            {
                return result;
            }

            // Signs apply only to int values; a bool comes back unchanged, with its signs ignored.
            var value = result.Value;
            if (value is int intValue)
            {
                foreach (var krlSign in unary.Signs)
                {
                    // Each sign multiplies by its Factor: two signs with factor -1 turn 5 into -5
                    // and back into 5.
                    intValue *= krlSign.Factor;
                }

                return new EvaluationResult(intValue);
            }

            return result;
        }

        public EvaluationResult Evaluate(IKrlNegation negation)
        {
            if (negation == null) throw new ArgumentNullException(nameof(negation));

            var result = Evaluate(negation.Term);
            if (result.ResultType != ResultType.EvaluationSuccessful)
            {
                return result;
            }

            if (negation.Operators.Count == 0)
            {
                return result;
            }

            // Repeated identical operators collapse into one effective operator; a mix of
            // different operators is rejected as InvalidExpression.
            if (TryComputeOperator(negation.Operators, out UnaryOperatorType operatorType))
            {
                return ApplyOperator(result.Value, operatorType);
            }

            return EvaluationResult.InvalidExpression;
        }

        public EvaluationResult Evaluate(IKrlExpression expression)
        {
            if (expression == null) throw new ArgumentNullException(nameof(expression));

            var leftResult = Evaluate(expression.LeftOperand);
            // A missing right operand means the expression is just its left side, which is
            // returned as it is, whether it succeeded or failed.
            if (leftResult.Succeeded() == false || expression.RightOperand == null)
            {
                return leftResult;
            }

            var rightResult = Evaluate(expression.RightOperand);
            if (rightResult.Succeeded() == false)
            {
                return rightResult;
            }

            var iKrlEqualityOperator = expression.Operator;
            return Compute(leftResult, rightResult, iKrlEqualityOperator.OperatorType);
        }
        
        public IVariableResolver VariableResolver { get; }

        /// <summary>
        /// The operand type must fit the operator: Not on an int or BinaryNot on a bool gives
        /// InvalidExpression, while None passes the value through.
        /// </summary>
        private static EvaluationResult ApplyOperator(object value, UnaryOperatorType operatorType)
        {
            switch(operatorType)
            {
                case UnaryOperatorType.None:
                    return new EvaluationResult(value);
                case UnaryOperatorType.Not:
                    if(value is bool boolValue)
                    {
                        return new EvaluationResult(!boolValue);
                    }
                    break;
                case UnaryOperatorType.BinaryNot:
                    if (value is int intValue)
                    {
                        // Bitwise complement of the int, so 5 becomes -6.
                        return new EvaluationResult(~intValue);
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(operatorType), operatorType, null);
            }
            return EvaluationResult.InvalidExpression;
        }

        /// <summary>
        /// Both values must be bool, otherwise the generic Compute gives NotPossible; | and &amp;
        /// here combine values that are already evaluated.
        /// </summary>
        private EvaluationResult Compute(EvaluationResult left, EvaluationResult right, LogicalOperatorType operatorType)
        {
            switch (operatorType)
            {
                case LogicalOperatorType.Or:
                    return Compute<bool>(left.Value, right.Value, (x, y) => x | y);
                case LogicalOperatorType.And:
                    return Compute<bool>(left.Value, right.Value, (x, y) => x & y);
                default:
                    return EvaluationResult.NotPossible;
            }
        }

        private EvaluationResult Compute<T>(object leftValue, object rightValue, Func<T, T, T> function)
        {
            // Both values must already be of type T; nothing is converted, so an int against a
            // bool function gives NotPossible.
            if (leftValue is T && rightValue is T)
            {
                // compute boolean expression ( [0..1], [0..1], bool operation )
                var lValue = (T)leftValue;
                var rValue = (T)rightValue;
                return new EvaluationResult(function(lValue, rValue));
            }
            
            return EvaluationResult.NotPossible;
        }
        
        private EvaluationResult Compute(EvaluationResult left, EvaluationResult right, ArithmeticOperators operatorType)
        {
            // Only a pair of ints is computed; any other pairing, including a failed result with a
            // null Value, gives NotPossible.
            if (left.Value is int leftIntVale && right.Value is int rightIntValue)
            {
                switch (operatorType)
                {
                    case ArithmeticOperators.Plus:
                        return new EvaluationResult(leftIntVale + rightIntValue);
                    case ArithmeticOperators.Minus:
                        return new EvaluationResult(leftIntVale - rightIntValue);
                    case ArithmeticOperators.Multiply:
                        return new EvaluationResult(leftIntVale * rightIntValue);
                    case ArithmeticOperators.Division:
                        if (rightIntValue != 0)
                        {
                            // Integer division truncates toward zero: 7 / -2 gives -3.
                            return new EvaluationResult(leftIntVale / rightIntValue);
                        }

                        // A zero divisor returns its own status, so callers can tell it apart from
                        // a type mismatch.
                        return EvaluationResult.DivisionByZero;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(operatorType), operatorType, null);
                }
            }

            return EvaluationResult.NotPossible;
        }

        private EvaluationResult Compute(EvaluationResult leftResult, EvaluationResult rightResult, EqualityOperatorType operatorType)
        {
            // Operands of mismatched types, such as int against bool, give NotPossible.
            if (leftResult.Value is IComparable leftComparable && rightResult.Value is IComparable rightComparable
                && leftComparable.GetType() == rightComparable.GetType())
            {
                // The sign of CompareTo drives every operator: 3 against 5 gives a negative
                // number, so Less is true; for bools, false sorts before true.
                var comparisonResult = leftComparable.CompareTo(rightComparable);
                switch (operatorType)
                {
                    case EqualityOperatorType.Equal:
                        return new EvaluationResult(comparisonResult == 0);
                    case EqualityOperatorType.NotEqual:
                        return new EvaluationResult(comparisonResult != 0);
                    case EqualityOperatorType.Less:
                        return new EvaluationResult(comparisonResult < 0);
                    case EqualityOperatorType.LessEqual:
                        return new EvaluationResult(comparisonResult <= 0);
                    case EqualityOperatorType.Greater:
                        return new EvaluationResult(comparisonResult > 0);
                    case EqualityOperatorType.GreaterEqual:
                        return new EvaluationResult(comparisonResult >= 0);
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return EvaluationResult.NotPossible;
        }

        private EvaluationResult ResolveVariable(IdReference idReference)
        {
            if (VariableResolver != null)
            {
                // A failed resolution falls through to NotPossible, the same as having no
                // resolver.
                var resolvedResult = VariableResolver.Resolve(idReference);
                if (resolvedResult.Successful)
                {
                    return new EvaluationResult(resolvedResult.Value);
                }
            }

            return EvaluationResult.NotPossible;
        }

        private bool TryComputeOperator(IReadOnlyCollection<IKrlUnaryOperator> operators, out UnaryOperatorType resultingOperator)
        {
            // First() needs a non-empty collection; Evaluate(IKrlNegation) returns early when
            // there are no operators.
            var firstOperator = operators.First().Type;
            resultingOperator = firstOperator;

            if (operators.Count == 1)
            {
                return true;
            }

            foreach (var currentOperatorType in operators.Skip(1).Select(x => x.Type))
            {
                if (currentOperatorType != firstOperator)
                {
                    return false;
                }

                // Each further identical operator toggles between the operator and None: NOT NOT
                // gives None, NOT NOT NOT gives Not, and a run of None stays None.
                resultingOperator = resultingOperator == UnaryOperatorType.None ? currentOperatorType : UnaryOperatorType.None;
            }

            return true;
        }
    }
}
