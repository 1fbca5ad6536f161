/*
 * Turns a KRL condition into integer ranges for each variable. FromExpression dispatches on the
 * top comparison operator. When there is none, it descends through the logical, addition,
 * multiplication, unary and negation nodes. Each comparison is solved for its single variable by
 * pairing a Range factory for "variable on the left" with its mirror for "variable on the right".
 * The constant side is computed by the Evaluator. The ComputeValue overloads undo simple
 * arithmetic around the variable before the factory is applied. Results joined by OR and AND are
 * merged left to right, and the merge helpers overwrite the Range of the VariableRange objects
 * they receive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.ControlFlow
{
    public class RangeBuilder
    {
        #region Constructors and Destructors

        public RangeBuilder([NotNull] IExpressionEvaluator evaluator)
        {
            this.Evaluator = evaluator ?? throw new ArgumentNullException(nameof(evaluator));
        }

        /// <summary>
        /// The parameterless constructor uses a new ExpressionEvaluator for constant folding.
        /// </summary>
        public RangeBuilder() : this(new ExpressionEvaluator())
        {
        }

        #endregion

        #region Properties

        public IExpressionEvaluator Evaluator { get; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The null check runs eagerly because this method is not an iterator. ToArray then forces
        /// the lazy walk, so ArgumentOutOfRangeException for an unknown operator also surfaces
        /// here.
        /// </summary>
        public VariableRange[] FromExpression(IKrlExpression expression)
        {
            if (expression == null)
            {
                throw new ArgumentNullException(nameof(expression));
            }

            return UpdateVariableRange(expression).ToArray();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each case passes two factories. The first builds the range when the variable is on the
        /// left of the operator, and the second when it is on the right. A comparison that cannot
        /// be solved yields nothing, not a null item.
        /// </summary>
        private IEnumerable<VariableRange> UpdateVariableRange(IKrlExpression expression)
        {
            switch (expression.Operator.OperatorType)
            {
                // With no comparison operator, the expression is a bare logical term, and its
                // parts are searched for nested comparisons.
                case EqualityOperatorType.None:

                    foreach (var variableRange in FromLogicalExpression(expression.LeftOperand))
                    {
                        yield return variableRange;
                    }

                    break;
                // Equality and inequality are symmetric, so both sides use the same factory.
                case EqualityOperatorType.Equal:

                    var equalResult = UpdateVariableRange(expression, Range.FromValue, Range.FromValue);
                    if (equalResult != null)
                    {
                        yield return equalResult;
                    }

                    break;
                case EqualityOperatorType.NotEqual:

                    var notEqualResult = UpdateVariableRange(expression, Range.Not, Range.Not);
                    if (notEqualResult != null)
                    {
                        yield return notEqualResult;
                    }

                    break;
                // The relation is mirrored for a variable on the right. "X < 5" uses LessThan(5),
                // while "5 < X" uses GreaterThan(5).
                case EqualityOperatorType.Less:

                    var lessResult = UpdateVariableRange(expression, Range.LessThan, Range.GreaterThan);
                    if (lessResult != null)
                    {
                        yield return lessResult;
                    }

                    break;
                case EqualityOperatorType.LessEqual:

                    var lessEqualResult = UpdateVariableRange(expression, Range.LessOrEqualThan, Range.GreaterOrEqualThan);
                    if (lessEqualResult != null)
                    {
                        yield return lessEqualResult;
                    }

                    break;
                case EqualityOperatorType.Greater:

                    var greaterResult = UpdateVariableRange(expression, Range.GreaterThan, Range.LessThan);
                    if (greaterResult != null)
                    {
                        yield return greaterResult;
                    }

                    break;
                case EqualityOperatorType.GreaterEqual:

                    var greaterEqualResult = UpdateVariableRange(expression, Range.GreaterOrEqualThan, Range.LessOrEqualThan);
                    if (greaterEqualResult != null)
                    {
                        yield return greaterEqualResult;
                    }

                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private IEnumerable<VariableRange> FromAddition(IKrlAddition addition)
        {
            foreach (var multiplication in addition.Operands)
            {
                foreach (var variableRange in FromMultiplication(multiplication))
                {
                    yield return variableRange;
                }
            }
        }

        /// <summary>
        /// Operands are folded strictly left to right, with no AND-before-OR precedence. "A OR B
        /// AND C" is merged as (A OR B) AND C. Operands[i] is read for i up to Operators.Count,
        /// which expects one more operand than operators.
        /// </summary>
        private IEnumerable<VariableRange> FromLogicalExpression(IKrlLogicalExpression logicalExpression)
        {
            LogicalOperatorType GetOperatorType(int operatorIndex)
            {
                return logicalExpression.Operators.Count <= operatorIndex ? LogicalOperatorType.None : logicalExpression.Operators[operatorIndex].OperatorType;
            }

            var result = FromAddition(logicalExpression.Operands[0]).ToArray();

            for (var i = 1; i <= logicalExpression.Operators.Count; i++)
            {
                var next = FromAddition(logicalExpression.Operands[i]).ToArray();
                switch (GetOperatorType(i - 1))
                {
                    case LogicalOperatorType.None:
                        break;
                    case LogicalOperatorType.Or:

                        result = Union(result, next);

                        break;
                    case LogicalOperatorType.And:

                        result = Intersect(result, next);

                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// For two single ranges, it defers to the pairwise overload. Otherwise it keeps only the
        /// variables of result that also appear in next, case-insensitively, and widens their
        /// range. A variable present on only one side is dropped. The kept objects are changed in
        /// place.
        /// </summary>
        private VariableRange[] Union(VariableRange[] result, VariableRange[] next)
        {
            if ((result.Length == 1) && (next.Length == 1))
            {
                return Union(result[0], next[0]);
            }

            var list = new List<VariableRange>(Math.Max(result.Length, next.Length));

            foreach (var a in result)
            {
                var item = next.FirstOrDefault(x => string.Equals(x.VariableName, a.VariableName, StringComparison.OrdinalIgnoreCase));
                if (item != null)
                {
                    a.Range = a.Range.Union(item.Range);
                    list.Add(a);
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// With the same name, the left object takes the union of both ranges and is returned
        /// alone. With different names, an OR of two variables cannot bound either one, so both are
        /// marked invalid and both are returned.
        /// </summary>
        private VariableRange[] Union(VariableRange left, VariableRange right)
        {
            if (string.Equals(left.VariableName, right.VariableName, StringComparison.OrdinalIgnoreCase))
            {
                left.Union(right);
                left.Range = left.Range.Union(right.Range);
                return new[] { left };
            }

            left.IsValid = false;
            right.IsValid = false;

            return new[] { left, right };
        }

        /// <summary>
        /// For arrays, every variable of result is kept. Matching ones, compared by name
        /// case-insensitively, are narrowed in place to the intersection. Variables found only in
        /// next are dropped.
        /// </summary>
        private VariableRange[] Intersect(VariableRange[] result, VariableRange[] next)
        {
            if ((result.Length == 1) && (next.Length == 1))
            {
                return Intersect(result[0], next[0]);
            }

            var list = new List<VariableRange>(Math.Max(result.Length, next.Length));

            foreach (var left in result)
            {
                var right = next.FirstOrDefault(x => string.Equals(x.VariableName, left.VariableName, StringComparison.OrdinalIgnoreCase));
                if (right != null)
                {
                    left.Range = left.Range.Intersect(right.Range);
                    list.Add(left);
                }
                else
                {
                    list.Add(left);
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// With the same name, it returns a new VariableRange from VariableRange.Intersect, which
        /// also records the terminating node. With different names, both inputs are returned
        /// unchanged and stay valid.
        /// </summary>
        private VariableRange[] Intersect(VariableRange left, VariableRange right)
        {
            if (string.Equals(left.VariableName, right.VariableName, StringComparison.OrdinalIgnoreCase))
            {
                var variableRange = left.Intersect(right);
                return new[] { variableRange };
            }

            return new[] { left, right };
        }

        private IEnumerable<VariableRange> FromMultiplication(IKrlMultiplication multiplication)
        {
            foreach (var item in multiplication.Operands)
            {
                foreach (var variableRange in FromUnary(item))
                {
                    yield return variableRange;
                }
            }
        }

        /// <summary>
        /// Only negations whose term is itself an IKrlExpression are searched. Any other term
        /// yields no ranges.
        /// </summary>
        private IEnumerable<VariableRange> FromNegation(IKrlNegation negation)
        {
            if (negation.Term is IKrlExpression expression)
            {
                var invert = Invert(negation);
                foreach (var variableRange in UpdateVariableRange(expression))
                {
                    if (invert)
                    {
                        // Range.Invert is applied once when Invert reports an odd number of NOT
                        // operators.
                        variableRange.Range = variableRange.Range.Invert();
                    }

                    yield return variableRange;
                }
            }
        }

        private IEnumerable<VariableRange> FromUnary(IKrlUnary unary)
        {
            return FromNegation(unary.Negation);
        }

        /// <summary>
        /// The flag flips once per NOT operator, so one NOT gives true and two give false.
        /// </summary>
        private bool Invert(IKrlNegation negation)
        {
            return negation.Operators.Where(x => x.IsNot()).Aggregate(false, (current, unused) => !current);
        }

        /// <summary>
        /// This succeeds only when the evaluation succeeds and its value has type T. A computed
        /// real value does not count as an int here.
        /// </summary>
        private bool TryEvaluate<T>(IKrlLogicalExpression logicalExpression, out T result)
        {
            var cachedResult = this.Evaluator.Evaluate(logicalExpression);
            if (cachedResult.Succeeded() && (cachedResult.Value is T value))
            {
                result = value;
                return true;
            }

            result = default(T);
            return false;
        }

        /// <summary>
        /// There are four attempts in order: variable on the left with a constant on the right; the
        /// mirror of that; a constant left side with the other side rearranged; and a constant
        /// right side with the other side rearranged. For "X &lt; 5", X is the reference and 5 is
        /// evaluated, so the range comes from Range.LessThan(5). Its inverse is removed from
        /// FullRange. Null means none of the four attempts applied.
        /// </summary>
        private VariableRange UpdateVariableRange(IKrlExpression expression, Func<int, Range> left, Func<int, Range> right)
        {
            if (expression.LeftOperand.TryGetIdentifierReference(out var variableReference) && this.TryEvaluate(expression.RightOperand, out int valueLeft))
            {
                // Indexed references such as array elements give no name, and the comparison is
                // skipped.
                var name = this.GetName(variableReference);
                if (name == null)
                {
                    return null;
                }

                var result = new VariableRange(name) { Node = expression };

                var rangeLeft = left(valueLeft);
                var inverted = rangeLeft.Invert();
                result.Range = Range.FullRange.Remove(inverted);
                return result;
            }

            if (expression.RightOperand.TryGetIdentifierReference(out variableReference) && this.TryEvaluate(expression.LeftOperand, out int valueRight))
            {
                var name = this.GetName(variableReference);
                if (name == null)
                {
                    return null;
                }

                var result = new VariableRange(name) { Node = expression };

                var rangeRight = right(valueRight);
                var inverted = rangeRight.Invert();
                result.Range = Range.FullRange.Remove(inverted);
                return result;
            }

            // With the constant on the left, the factories are swapped for RearrangeEquation. "7 >
            // X + 2" passes LessThan as the operation with value 7, so the addition step computes
            // LessThan(7 - 2).
            if (this.TryEvaluate(expression.LeftOperand, out int constLeft))
            {
                return this.RearrangeEquation(expression.RightOperand, right, left, constLeft);
            }

            if (this.TryEvaluate(expression.RightOperand, out int constRight))
            {
                return this.RearrangeEquation(expression.LeftOperand, left, right, constRight);
            }

            return null;
        }

        /// <summary>
        /// Indexed references return null. A reference with a path is named by its full KRL text,
        /// and a plain one by its Name.
        /// </summary>
        private string GetName(IKrlIdentifierReference reference)
        {
            if (reference.HasIndices())
            {
                return null;
            }

            return !reference.HasPath() ? reference.Name : reference.ToKrl();
        }

        /// <summary>
        /// The expression must contain exactly one identifier reference. Otherwise GetVariableName
        /// returns null and nothing is produced. The solved relation is turned into a range the
        /// same way as in the direct case, by removing its inverse from FullRange.
        /// </summary>
        private VariableRange RearrangeEquation(IKrlLogicalExpression logicalExpression, Func<int, Range> operation, Func<int, Range> invertedOperation, int value)
        {
            var variableName = this.GetVariableName(logicalExpression);
            if (variableName == null)
            {
                return null;
            }

            var info = new RearrangeInfo(value, operation, invertedOperation);

            var result = this.ComputeValue(logicalExpression, info);
            if (result.HasValue)
            {
                var inverted = result.Value.Invert();
                return new VariableRange(variableName) { Node = logicalExpression, Range = Range.FullRange.Remove(inverted) };
            }

            return null;
        }

        /// <summary>
        /// Only a single operand, with no logical operator, can be rearranged.
        /// </summary>
        private Range? ComputeValue(IKrlLogicalExpression logicalExpression, RearrangeInfo info)
        {
            if (logicalExpression.Operands.Count != 1)
            {
                return null;
            }

            return this.ComputeValue(logicalExpression.Operands[0], info);
        }

        /// <summary>
        /// For two operands, one must be a constant and the other a bare identifier. "X + 2 &lt; 7"
        /// gives Operation(7 - 2), and "X - 2 &lt; 5" gives Operation(5 + 2). Longer sums return
        /// null.
        /// </summary>
        private Range? ComputeValue(IKrlAddition addition, RearrangeInfo info)
        {
            if (addition.Operands.Count == 1)
            {
                return this.ComputeValue(addition.Operands[0], info);
            }

            if (addition.Operands.Count == 2)
            {
                var resultLeft = this.Evaluator.Evaluate(addition.Operands[1]);
                if (resultLeft.Succeeded(out int valueLeft) && addition.Operands[0].IsIdentifierReference())
                {
                    if (addition.Operators[0].OperatorType == ArithmeticOperators.Plus)
                    {
                        return info.Operation(info.Value - valueLeft);
                    }

                    if (addition.Operators[0].OperatorType == ArithmeticOperators.Minus)
                    {
                        return info.Operation(info.Value + valueLeft);
                    }

                    // should not happen;
                    return null;
                }

                var resultRight = this.Evaluator.Evaluate(addition.Operands[0]);
                if (resultRight.Succeeded(out int valueRight) && addition.Operands[1].IsIdentifierReference())
                {
                    if (addition.Operators[0].OperatorType == ArithmeticOperators.Plus)
                    {
                        return info.Operation(info.Value - valueRight);
                    }

                    // A constant minus the variable flips the relation. "10 - X < 4" becomes
                    // InvertedOperation(10 - 4), which is X > 6.
                    if (addition.Operators[0].OperatorType == ArithmeticOperators.Minus)
                    {
                        return info.InvertedOperation(valueRight - info.Value);
                    }

                    // should not happen;
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// This uses integer division. "X * 3 &lt; 10" gives Operation(10 / 3), which is
        /// LessThan(3). A negative factor flips the relation, and a zero factor leaves nothing to
        /// solve, so it returns null. "X / 2 &lt; 5" gives Operation(5 * 2).
        /// </summary>
        private Range? ComputeValue(IKrlMultiplication multiplication, RearrangeInfo info)
        {
            if (multiplication.Operands.Count == 1)
            {
                return this.ComputeValue(multiplication.Operands[0], info);
            }

            if (multiplication.Operands.Count == 2)
            {
                var resultLeft = this.Evaluator.Evaluate(multiplication.Operands[1]);
                if (resultLeft.Succeeded(out int valueLeft) && multiplication.Operands[0].IsIdentifierReference())
                {
                    if (multiplication.Operators[0].OperatorType == ArithmeticOperators.Multiply)
                    {
                        if (valueLeft == 0)
                        {
                            return null;
                        }

                        return valueLeft < 0 ? info.InvertedOperation(info.Value / valueLeft) : info.Operation(info.Value / valueLeft);
                    }

                    if (multiplication.Operators[0].OperatorType == ArithmeticOperators.Division)
                    {
                        return info.Operation(info.Value * valueLeft);
                    }

                    // should not happen;
                    return null;
                }

                var resultRight = this.Evaluator.Evaluate(multiplication.Operands[0]);
                if (resultRight.Succeeded(out int valueRight) && multiplication.Operands[1].IsIdentifierReference())
                {
                    if (multiplication.Operators[0].OperatorType == ArithmeticOperators.Multiply)
                    {
                        if (valueRight == 0)
                        {
                            return null;
                        }

                        return valueRight < 0 ? info.InvertedOperation(info.Value / valueRight) : info.Operation(info.Value / valueRight);
                    }

                    if (multiplication.Operators[0].OperatorType == ArithmeticOperators.Division)
                    {
                        // "c / X op v" becomes X in the inverted relation of c / v. For example
                        // "12 / X > 3" gives X < 4, and v = 0 yields no range.
                        if (info.Value == 0)
                        {
                            return null;
                        }

                        return info.InvertedOperation(valueRight / info.Value);
                    }

                    // should not happen;
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// This applies only when the negation is a bare identifier. Any other unary form returns
        /// null.
        /// </summary>
        private Range? ComputeValue(IKrlUnary unary, RearrangeInfo info)
        {
            if (unary.Negation.IsIdentifierReference())
            {
                // A leading minus sign scales the bound by the sign factor: "-X > 5" is solved as
                // X < -5 here, flipping the relation.
                var sign = unary.GetSignFactor();
                return sign < 0 ? info.InvertedOperation(sign * info.Value) : info.Operation(sign * info.Value);
            }

            return null;
        }

        /// <summary>
        /// GetAllTerms is searched for identifier references. Zero or several of them return null,
        /// so "X &lt; Y + 1" yields no range.
        /// </summary>
        private string GetVariableName(IKrlLogicalExpression expression)
        {
            var identifiers = expression.GetAllTerms().OfType<IKrlIdentifierReference>().ToArray();
            return identifiers.Length != 1 ? null : this.GetName(identifiers[0]);
        }

        #endregion
    }
}
