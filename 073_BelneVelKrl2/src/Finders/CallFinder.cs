/*
 * Collects the function calls found in statement lists and expression trees through a set of
 * overloaded, recursive GetCalls iterators that yield lazily. The statement-level walk tests each
 * statement against many types and feeds the expressions it finds into the expression, logical,
 * addition and geometric overloads. It also recurses into nested statement bodies. A name filter
 * is applied either afterwards, ignoring case, or inside the expression overloads.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Finders
{
    public class CallFinder
    {
        /// <summary>
        /// Walks the left operand before the right one; each side goes through whichever overload
        /// its type selects.
        /// </summary>
        public static IEnumerable<IKrlCall> GetCalls(IKrlExpression expression, string name = null)
        {
            if (expression == null)
            {
                yield break;
            }

            foreach (var call in GetCalls(expression.LeftOperand, name))
            {
                yield return call;
            }

            foreach (var call in GetCalls(expression.RightOperand, name))
            {
                yield return call;
            }
        }

        /// <summary>
        /// The type tests are independent ifs, not else-ifs, so a statement that matches several of
        /// them, such as a type with a condition that also holds nested statements, contributes
        /// calls from each matching branch.
        /// </summary>
        public static IEnumerable<IKrlCall> GetCalls(IEnumerable<IKrlStatement> statements)
        {
            // ToList takes a snapshot before the lazy walk starts, so changes to the source
            // collection while a caller is still consuming the results do not affect the
            // iteration.
            foreach (var statement in statements.ToList())
            {
                if (statement is Call callStatement)
                {
                    // The call statement is yielded before the calls nested in its arguments, so
                    // outer calls come before inner ones.
                    yield return callStatement;
                    foreach (var argument in callStatement.Arguments)
                    {
                        foreach (var componentCall in GetCalls(argument))
                        {
                            yield return componentCall;
                        }
                    }
                }

                if (statement is WaitFor wait)
                {
                    foreach (var componentCall in GetCalls(wait.Expression))
                    {
                        yield return componentCall;
                    }
                }

                // Besides the right-hand expression, index expressions on the assigned target are
                // scanned, because an array index can itself contain a call.
                if (statement is Assignment assignment)
                {
                    foreach (var call in GetCalls(assignment.Expression))
                    {
                        if (call != null)
                        {
                            yield return call;
                        }
                    }

                    if (assignment.IdReference != null)
                    {
                        foreach (var call in GetCalls(assignment.IdReference))
                        {
                            if (call != null)
                            {
                                yield return call;
                            }
                        }
                    }
                }

                if (statement is If branch)
                {
                    foreach (var componentCall in GetCalls(branch.Expression))
                    {
                        yield return componentCall;
                    }
                }

                if (statement is Return ret)
                {
                    foreach (var componentCall in GetCalls(ret.Expression))
                    {
                        yield return componentCall;
                    }
                }

                if (statement is For forStatements)
                {
                    // Each bound is checked for null before use, and only the From expression and
                    // To are scanned here.
                    if (forStatements.From != null)
                    {
                        foreach (var call in GetCalls(forStatements.From.Expression))
                        {
                            yield return call;
                        }
                    }

                    if (forStatements.To != null)
                    {
                        foreach (var call in GetCalls(forStatements.To))
                        {
                            yield return call;
                        }
                    }
                }

                if (statement is InterruptDeclaration interrupt)
                {
                    foreach (var call in GetCalls(interrupt.Condition))
                    {
                        yield return call;
                    }

                    // The interrupt yields its condition's calls first and then the handler call
                    // itself, if one is set.
                    if (interrupt.Call != null)
                    {
                        yield return interrupt.Call;
                    }
                }

                if (statement is While loop)
                {
                    foreach (var componentCall in GetCalls(loop.Expression))
                    {
                        yield return componentCall;
                    }
                }

                // Nested bodies go back through this same method, so calls at any depth of
                // statement nesting are found.
                if (statement is IStatementHolder statementHolder)
                {
                    foreach (var componentCall in GetCalls(statementHolder.GetStatements()))
                    {
                        yield return componentCall;
                    }
                }

                if (statement is Repeat repeat)
                {
                    if (repeat.Until != null)
                    {
                        foreach (var until in GetCalls(repeat.Until.Expression))
                        {
                            yield return until;
                        }
                    }
                }

                if (statement is AsyStatement statementsAsync)
                {
                    foreach (var componentCall in GetCalls(statementsAsync.AxisNumber))
                    {
                        yield return componentCall;
                    }
                }

                // Movement statements are delegated with no name filter; filtering by name happens
                // only in the overload that takes a name first.
                if (statement is IKrlMovementStatement movement)
                {
                    foreach (var call in GetCalls(movement))
                    {
                        yield return call;
                    }
                }

                if (statement is Trigger trigger)
                {
                    foreach (var call in GetCalls(trigger))
                    {
                        yield return call;
                    }
                }

                if (statement is TimeBlockBase block)
                {
                    foreach (var call in GetCalls(block.Expression))
                    {
                        yield return call;
                    }
                }

                if (statement is WaitSec waitSec)
                {
                    foreach (var call in GetCalls(waitSec.Seconds))
                    {
                        yield return call;
                    }
                }
            }
        }

        /// <summary>
        /// Matches names ignoring case and skips null entries before reading FunctionName. A null
        /// name matches nothing, because Equals with a null argument returns false.
        /// </summary>
        public static IEnumerable<IKrlCall> GetCalls(string name, IEnumerable<IKrlStatement> statements)
        {
            foreach (var call in GetCalls(statements))
            {
                if (call != null)
                {
                    if (call.FunctionName.Equals(name, System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        yield return call;
                    }
                }
            }
        }

        /// <summary>
        /// Each index expression of the identifier is scanned; Indices must not be null.
        /// </summary>
        private static IEnumerable<IKrlCall> GetCalls(IKrlIdentifierReference assignmentIdReference) =>
            assignmentIdReference.Indices.SelectMany(x => GetCalls(x));

        /// <summary>
        /// These expressions are not walked recursively: each one contributes at most the single
        /// call that its TryGetCall reports. The order is distance, path, delay, the trigger's own
        /// call, then priority.
        /// </summary>
        private static IEnumerable<IKrlCall> GetCalls(Trigger trigger)
        {
            if (trigger.Distance != null && trigger.Distance.TryGetCall(out var distanceCall))
            {
                yield return distanceCall;
            }

            if (trigger.PathExpression != null && trigger.PathExpression.TryGetCall(out var pathCall))
            {
                yield return pathCall;
            }

            if (trigger.DelayExpression != null && trigger.DelayExpression.TryGetCall(out var delayCall))
            {
                yield return delayCall;
            }

            if (trigger.Call != null)
            {
                yield return trigger.Call;
            }

            if (trigger.PrioExpression != null && trigger.PrioExpression.TryGetCall(out var prioCall))
            {
                yield return prioCall;
            }
        }

        /// <summary>
        /// Scans the geometric points first, then the expressions of any attached assignments.
        /// </summary>
        private static IEnumerable<IKrlCall> GetCalls(IKrlMovementStatement movement, string name = null)
        {
            foreach (var point in GetPoints(movement))
            {
                foreach (var call in GetCalls(point, name))
                {
                    yield return call;
                }
            }

            if (movement is IAssignmentHolder assignmentHolder)
            {
                foreach (var assignment in assignmentHolder.Assignments)
                {
                    foreach (var call in GetCalls(assignment.Expression))
                    {
                        yield return call;
                    }
                }
            }
        }

        /// <summary>
        /// Always yields the target point, which may be null, plus the help point for the two
        /// circular forms; null points are skipped by the geometric overload.
        /// </summary>
        private static IEnumerable<IKrlGeometricExpression> GetPoints(IKrlMovementStatement movement)
        {
            yield return movement.Point;

            if (movement is IKrlCircStatement circ)
            {
                yield return circ.HelpPoint;
            }

            if (movement is IKrlSCircStatement scirc)
            {
                yield return scirc.HelpPoint;
            }
        }

        private static IEnumerable<IKrlCall> GetCalls(IKrlGeometricExpression expression, string name = null)
        {
            if (expression == null)
            {
                yield break;
            }

            // Each side is null-checked and walked separately, left before right.
            if (expression.LeftOperand != null)
            {
                foreach (var call in GetCalls(expression.LeftOperand, name))
                {
                    yield return call;
                }
            }

            if (expression.RightOperand != null)
            {
                foreach (var call in GetCalls(expression.RightOperand, name))
                {
                    yield return call;
                }
            }
        }

        /// <summary>
        /// Only an operand that wraps a call contributes. The name here is compared with
        /// case-sensitive string.Equals, so "Foo" does not match "FOO", although the addition
        /// overload would match them.
        /// </summary>
        private static IEnumerable<IKrlCall> GetCalls(IKrlGeometricOperand operand, string name = null)
        {
            if (operand is GeometricOperandCall call)
            {
                if ((name == null) || string.Equals(name, call.Call.FunctionName))
                {
                    yield return call.Call;
                }
            }
        }

        /// <summary>
        /// Each logical operand goes to the overload its type selects, passing the same name filter
        /// on.
        /// </summary>
        private static IEnumerable<IKrlCall> GetCalls(IKrlLogicalExpression logicalExpression, string name = null)
        {
            if (logicalExpression == null)
            {
                yield break;
            }

            foreach (var operand in logicalExpression.Operands)
            {
                foreach (var call in GetCalls(operand, name))
                {
                    yield return call;
                }
            }
        }

        /// <summary>
        /// Unpacks three levels, addition operands into multiplication operands into unary
        /// operands, down to the term under Negation. Only call terms, bracketed expressions and
        /// array-access references can hold calls; any other term contributes nothing.
        /// </summary>
        private static IEnumerable<IKrlCall> GetCalls(IKrlAddition addition, string name = null)
        {
            if (addition == null)
            {
                yield break;
            }

            foreach (var multiplication in addition.Operands)
            {
                foreach (var unary in multiplication.Operands)
                {
                    var term = unary.Negation.Term;

                    if (term is Call call)
                    {
                        // A call whose name does not match is not yielded, but its arguments are
                        // still scanned, so a matching call nested inside it is found.
                        if (name == null || name.Equals(call.FunctionName, System.StringComparison.InvariantCultureIgnoreCase))
                        {
                            yield return call;
                        }

                        foreach (var expr in call.Arguments)
                        {
                            foreach (var callByArgument in GetCalls(expr, name))
                            {
                                yield return callByArgument;
                            }
                        }
                    }

                    if (term is IKrlExpressionWithBrackets exprWithBrackets)
                    {
                        foreach (var callWithinBrackets in GetCalls(exprWithBrackets, name))
                        {
                            yield return callWithinBrackets;
                        }
                    }

                    // A plain identifier has no indices to scan, so only array accesses are
                    // walked, and each index can itself hold calls.
                    if (term is IdReference refId && refId.IsArrayAccess)
                    {
                        foreach (var expr in refId.Indices)
                        {
                            foreach (var callByArgument in GetCalls(expr, name))
                            {
                                yield return callByArgument;
                            }
                        }
                    }
                }
            }
        }
    }
}
