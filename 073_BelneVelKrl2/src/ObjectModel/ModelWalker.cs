/*
 * Answers position and reference queries over a parsed KRL object model. The GetElementAt
 * overloads map a zero-indexed line, and optionally a column, to the node found there, either in a
 * flat declaration list or by descending through nested statement holders. The GetIdReferences
 * overloads walk statements, expressions, calls, assignments and motion and spline statements
 * recursively and yield every identifier reference they contain, building fresh reference objects
 * for declared identifiers. The walkers are iterators, so nothing is visited until the caller
 * enumerates, and each new enumeration walks the model again from the start.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Antlr.Runtime;

using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// Methods for querying a KRL object model.
    /// </summary>
    public static class ModelWalker
    {
        /// <summary>
        /// Gets the element in the declaration list at the specified line.
        /// </summary>
        /// <param name="declarationList">The declaration list to search in.</param>
        /// <param name="line">The 0-indexed line of the element requested.</param>
        /// <returns>The KRL element found at the specified line, or null if there is no element at that line.</returns>
        public static IKrlNode GetElementAt([NotNull] IDeclarationList declarationList, int line)
        {
            // Passing a null column means a variable declaration on the line is returned whole and
            // never narrowed to one of its identifiers.
            return GetElementAt(declarationList, line, null);
        }

        /// <summary>
        /// Gets the element in the declaration list at the specified line and column.
        /// </summary>
        /// <param name="declarationList">The declaration list to search in.</param>
        /// <param name="line">The 0-indexed line of the element requested.</param>
        /// <param name="column">The 0-indexed column in the element requested. Will return the identifier if it 
        /// is at the specified line and starts or ends at the specified column.</param>
        /// <returns>The KRL element found at the specified line and column, or null if there is no element at that line.</returns>
        public static IKrlNode GetElementAt([NotNull] IDeclarationList declarationList, int line, int? column)
        {
            // The check runs eagerly because this method is not an iterator, so a null list fails
            // at the call rather than on first use.
            if (declarationList == null)
            {
                throw new ArgumentNullException("declarationList");
            }
            // special case!
            if (declarationList.Line == line)
            {
                // The list's own line is tested before any declaration, so a declaration sharing
                // that line can never be returned; the list itself wins.
                return declarationList;
            }

            // Declarations are scanned in enumeration order and the first one whose line matches
            // is returned; later declarations on the same line are not reached.
            foreach (var declaration in declarationList)
            {
                // Only the declaration's own Line is compared, so a declaration spanning several
                // lines is found only by its first line.
                if (declaration.Line == line)
                {
                    // Only variable declarations are narrowed to an identifier; any other
                    // declaration kind on the line is returned as is.
                    var variableDeclaration = declaration as VariableDeclaration;
                    if (variableDeclaration != null)
                    {
                        // The column is matched against each declared identifier, and the first
                        // one whose range contains it wins.
                        if (column != null)
                        {
                            foreach (var id in variableDeclaration.GetIds())
                            {
                                // The range is inclusive at both ends, so it also covers the
                                // column just past the name: an identifier at column 4 named "abc"
                                // matches columns 4, 5, 6 and 7.
                                if (id.Column <= column.Value && id.Column + id.Name.Length >= column.Value)
                                {
                                    return id;
                                }
                            }
                        }
                        // Reached when no column was given or no identifier range contains it, so
                        // the caller still gets the declaration on that line.
                        return variableDeclaration;
                    }
                    // Returned without any column check, so a non-variable declaration on the line
                    // is returned whatever column was requested.
                    return declaration;
                }
            }
            // No declaration and not the list itself is on the requested line.
            return null;
        }

        /// <summary>
        /// Gets a KRL element from a code block with a single statement.
        /// </summary>
        /// <param name="statementHolder">The code block.</param>
        /// <param name="line">The zero-indexed line number in which the element is located.</param>
        /// <returns>The KRL element at the specified source position or <c>null</c>.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="statementHolder"/> is <c>null</c>.</exception>
        public static IKrlNode GetElementAt(IStatementHolder statementHolder, int line)
        {
            // Thrown at call time, since this method is not an iterator.
            if (statementHolder == null)
            {
                throw new ArgumentNullException("statementHolder");
            }
            // Holders that span several lines expose separate start and end elements, and these
            // are tested before any contained statement, so a request on the opening or closing
            // line returns that element.
            var loopStatement = statementHolder as ISpanLines;
            if (loopStatement != null)
            {
                // The holder's start line takes precedence over its end line; if both are equal
                // only the start element can be returned.
                if (loopStatement.StartLine == line)
                {
                    return loopStatement.StartElement;
                }
                if (loopStatement.EndLine == line)
                {
                    return loopStatement.EndElement;
                }
            }
            // Statements are visited in order, descending into nested holders so the deepest
            // matching element is found first.
            foreach (var statement in statementHolder.GetStatements())
            {
                // A nested holder is searched over its whole range before its own Line is
                // compared, so an element inside it, or its start or end element, is preferred to
                // the statement as a whole.
                var nestedHolder = statement as IStatementHolder;
                if (nestedHolder != null)
                {
                    // A null result means nothing inside the nested holder matched, and the search
                    // falls through to the statement's own line.
                    var result = GetElementAt(nestedHolder, line);
                    if (result != null)
                    {
                        return result;
                    }
                }
                if (statement.Line == line)
                {
                    // The statement is returned as the matching node once its own line equals the
                    // request.
                    return statement.As<KrlElement>();
                }
                // Statements are assumed to be in ascending line order; once one begins after the
                // requested line, no later statement is inspected and the method returns null.
                if (statement.Line > line)
                {
                    break;
                }
            }
            // Nothing in this holder or any nested holder is on the line.
            return null;
        }

        /// <summary>
        /// Gets all identifier that reference the identifier with the specified name.
        /// </summary>
        /// <param name="name">The name of the identifier to find references to.</param>
        /// <param name="statements">The KRL statements to search in.</param>
        /// <returns>All references to the identifier in the statements.</returns>
        public static IEnumerable<IKrlIdentifierReference> GetIdReferences(
            string name, IList<IKrlStatement> statements)
        {
            // The filter skips null references and references without a name, and compares names
            // case-insensitively with the invariant culture, so "Counter" matches "COUNTER" and
            // "counter".
            Func<IKrlIdentifierReference, bool> enabled = x => x != null && x.Name != null && x.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase);
            // Delegates to the extension overload, so declarations are included and aggregate
            // components are not; filtering is lazy and runs as the result is enumerated.
            return GetIdReferences(statements).Where(enabled);
        }

        /// <summary>
        /// Gets all identifier that reference an identifier in the list of statements.
        /// </summary>
        /// <param name="statements">The KRL statements.</param>
        /// <returns>All identifier references.</returns>
        public static IEnumerable<IKrlIdentifierReference> GetIdReferences(this IList<IKrlStatement> statements)
        {
            // Declarations are included and aggregate components are excluded by default.
            return GetIdReferences(statements, false);
        }

        /// <summary>
        /// Enumerates all id references referenced in the specified KRL statements.
        /// </summary>
        /// <param name="statements">The statements.</param>
        /// <param name="withoutDeclaration">if set to <c>true</c>  no declarations are included.</param>
        /// <returns>The id references referenced in the specified KRL statements</returns>
        public static IEnumerable<IKrlIdentifierReference> GetIdReferences(IList<IKrlStatement> statements, bool withoutDeclaration)
        {
            // Aggregate components are excluded by default.
            return GetIdReferences(statements, withoutDeclaration, false);
        }

        /// <summary>
        /// Enumerates all id references referenced in the specified KRL statements.
        /// </summary>
        /// <param name="statements">The statements.</param>
        /// <param name="withoutDeclaration">if set to <c>true</c>  no declarations are included.</param>
        /// <param name="includeAggregateComponents">Include aggregate components?</param>
        /// <returns>The id references referenced in the specified KRL statements</returns>
        public static IEnumerable<IKrlIdentifierReference> GetIdReferences(IList<IKrlStatement> statements,
                                                                           bool withoutDeclaration,
                                                                           bool includeAggregateComponents)
        {
            // A null list yields nothing instead of throwing; as this is an iterator, the check
            // only runs when enumeration starts.
            if (statements == null)
            {
                yield break;
            }
            // An empty list also yields an empty sequence.
            if (statements.Count == 0)
            {
                yield break;
            }

            // Each statement is tested against every kind below independently, with no else chain,
            // so a statement matching several of the tests contributes the references of each.
            foreach (var statement in statements)
            {
                // When declarations are wanted, references are synthesized for each identifier a
                // declaration introduces, ahead of any other references from the same statement.
                if (!withoutDeclaration)
                {
                    // The variable is named for a holder but holds the statement cast to a
                    // declaration.
                    var statementHolder = statement as IKrlDeclaration;
                    if (statementHolder != null)
                    {
                        foreach (var idReference in GetIdReferences(statementHolder))
                        {
                            yield return idReference;
                        }
                    }
                }
                // Assignments and calls are the only statement kinds here that receive the
                // includeAggregateComponents flag; every other kind below is walked with it off.
                var assignment = statement as Assignment;
                if (assignment != null)
                {
                    // The target and its index references come before the references on the
                    // right-hand side.
                    foreach (var idReference in GetIdReferences(assignment, includeAggregateComponents))
                    {
                        yield return idReference;
                    }
                }

                var call = statement as Call;
                if (call != null)
                {
                    foreach (var idReference in GetIdReferences(call, includeAggregateComponents))
                    {
                        yield return idReference;
                    }
                }

                // A circular move yields its target point, then its help point, then the
                // references in its angle expression.
                var circ = statement as Circ;
                if (circ != null)
                {
                    foreach (var idReference in GetIdReferences(circ.Point))
                    {
                        yield return idReference;
                    }
                    foreach (var idReference in GetIdReferences(circ.HelpPoint))
                    {
                        yield return idReference;
                    }
                    // Aggregate components are not collected from the angle even when requested.
                    foreach (var idReference in GetIdReferences(circ.Angle, false))
                    {
                        yield return idReference;
                    }
                }

                // The end expression is walked before the start expression, and both before the
                // loop body.
                var forStatement = statement as For;
                if (forStatement != null)
                {
                    foreach (var idReference in GetIdReferences(forStatement.To, false))
                    {
                        yield return idReference;
                    }
                    foreach (var idReference in GetIdReferences(forStatement.From, false))
                    {
                        yield return idReference;
                    }
                    // The body is walked through the single-argument overload, which resets both
                    // flags, so nested declarations are included and aggregate components are not,
                    // whatever the caller asked for.
                    foreach (var idReference in GetIdReferences(forStatement.Statements))
                    {
                        yield return idReference;
                    }
                }

                var ifStatement = statement as If;
                if (ifStatement != null)
                {
                    foreach (var idReference in GetIdReferences(ifStatement))
                    {
                        yield return idReference;
                    }
                }

                // Interrupt declarations are walked for their condition, call and priority by the
                // dedicated overload below.
                var interrupt = statement as InterruptDeclaration;
                if (interrupt != null)
                {
                    foreach (var idReference in GetIdReferences(interrupt))
                    {
                        yield return idReference;
                    }
                }

                // Linear and point-to-point moves contribute only the references in their target
                // point.
                var lin = statement as Lin;
                if (lin != null)
                {
                    foreach (var idReference in GetIdReferences(lin.Point))
                    {
                        yield return idReference;
                    }
                }

                var ptp = statement as Ptp;
                if (ptp != null)
                {
                    foreach (var idReference in GetIdReferences(ptp.Point))
                    {
                        yield return idReference;
                    }
                }

                // The body is walked before the until condition.
                var repeat = statement as Repeat;
                if (repeat != null)
                {
                    foreach (var idReference in GetIdReferences(repeat))
                    {
                        yield return idReference;
                    }
                }

                // A return statement contributes only the references in its returned expression.
                var returnStatement = statement as Return;
                if (returnStatement != null)
                {
                    foreach (var idReference in GetIdReferences(returnStatement.Expression))
                    {
                        yield return idReference;
                    }
                }

                // Spline blocks and point-to-point spline blocks have separate walkers; only the
                // former also looks at time blocks.
                var spline = statement as SplineBlock;
                if (spline != null)
                {
                    foreach (var idReference in GetIdReferences(spline))
                    {
                        yield return idReference;
                    }
                }

                // Walked by the point-to-point spline overload, which looks only at the block's
                // assignments, segments and triggers.
                var splinePtp = statement as PtpSplineBlock;
                if (splinePtp != null)
                {
                    foreach (var idReference in GetIdReferences(splinePtp))
                    {
                        yield return idReference;
                    }
                }

                // A segment met directly as a statement is walked like one met inside a spline
                // block.
                var splineSegment = statement as SplineSegment;
                if (splineSegment != null)
                {
                    foreach (var idReference in GetIdReferences(splineSegment))
                    {
                        yield return idReference;
                    }
                }

                // The switch expression is walked first, then each case's constant identifiers and
                // body, then the default body if present.
                var switchStatement = statement as Switch;
                if (switchStatement != null)
                {
                    foreach (var idReference in GetIdReferences(switchStatement))
                    {
                        yield return idReference;
                    }
                }

                var trigger = statement as Trigger;
                if (trigger != null)
                {
                    foreach (var idReference in GetIdReferences(trigger))
                    {
                        yield return idReference;
                    }
                }

                // A wait-for statement contributes only its condition's references.
                var waitFor = statement as WaitFor;
                if (waitFor != null)
                {
                    foreach (var idReference in GetIdReferences(waitFor.Expression))
                    {
                        yield return idReference;
                    }
                }

                // Only the seconds expression is walked, without aggregate components.
                var waitSec = statement as WaitSec;
                if (waitSec != null)
                {
                    foreach (var idReference in GetIdReferences(waitSec.Seconds, false))
                    {
                        yield return idReference;
                    }
                }

                // The condition comes before the body; like the other loop bodies, the body is
                // walked with declarations included and aggregate components off.
                var whileStatement = statement as While;
                if (whileStatement != null)
                {
                    foreach (var idReference in GetIdReferences(whileStatement.Expression))
                    {
                        yield return idReference;
                    }
                    foreach (var idReference in GetIdReferences(whileStatement.Statements))
                    {
                        yield return idReference;
                    }
                }

                // An endless loop has no expression, so only its body is walked.
                var loop = statement as Loop;
                if (loop != null)
                {
                    foreach (var idReference in GetIdReferences(loop.Statements))
                    {
                        yield return idReference;
                    }
                }

                // Each of the four parts is walked in turn: device name, file name, filter and
                // exec.
                var moveEmi = statement as MoveEmi;
                if (moveEmi != null)
                {
                    foreach (var idReference in GetIdReferences(moveEmi.DeviceName))
                    {
                        yield return idReference;
                    }
                    foreach (var idReference in GetIdReferences(moveEmi.FileName))
                    {
                        yield return idReference;
                    }
                    foreach (var idReference in GetIdReferences(moveEmi.Filter))
                    {
                        yield return idReference;
                    }
                    foreach (var idReference in GetIdReferences(moveEmi.Exec))
                    {
                        yield return idReference;
                    }
                }

                // Only the axis number expression contributes references.
                var asyStatement = statement as AsyStatement;
                if (asyStatement != null)
                {
                    foreach (var idReference in GetIdReferences(asyStatement.AxisNumber))
                    {
                        yield return idReference;
                    }
                }

                // The path expression is walked first without aggregate components, then the
                // condition.
                var stopWhen = statement as StopWhen;
                if (stopWhen != null)
                {
                    foreach (var idReference in GetIdReferences(stopWhen.PathExpression, false))
                    {
                        yield return idReference;
                    }
                    foreach (var idReference in GetIdReferences(stopWhen.Condition))
                    {
                        yield return idReference;
                    }
                }

                // Analog input and output statements share this walker, which adds output-only
                // expressions when present.
                var analogBase = statement as AnalogBase;
                if (analogBase != null)
                {
                    foreach (var idReference in GetIdReferences(analogBase))
                    {
                        yield return idReference;
                    }
                }
            }
        }

        /// <summary>
        /// Enumerates all id references referenced in the specified KRL statements.
        /// </summary>
        /// <param name="expression">The expression.</param> 
        /// <returns>The id references referenced in the specified KRL statements</returns>
        public static IEnumerable<IKrlIdentifierReference> GetIdReferences(this IKrlExpression expression)
        {
            return GetIdReferences(expression, false);
        }

        /// <summary>
        /// Enumerates all id references referenced in the specified KRL statements.
        /// </summary>
        /// <param name="expression">The expression.</param> 
        /// <param name="includeAggregateComponents">Include aggregate components?</param>
        /// <returns>The id references referenced in the specified KRL statements</returns>
        public static IEnumerable<IKrlIdentifierReference> GetIdReferences(IKrlExpression expression, bool includeAggregateComponents)
        {
            // A null expression or a missing left side yields nothing; in that case the right side
            // is not visited either.
            var logicalExpression = expression?.LeftOperand;
            if (logicalExpression == null)
            {
                yield break;
            }
            // Each side of the expression holds a list of additions, and each addition is walked
            // for terms and nested calls.
            foreach (var addition in logicalExpression.Operands)
            {
                foreach (var idReference in GetIdReferences(addition, includeAggregateComponents))
                {
                    yield return idReference;
                }
            }

            // The right side is optional; a missing one simply ends the sequence after the left
            // side's references.
            logicalExpression = expression.RightOperand;
            if (logicalExpression == null)
            {
                yield break;
            }

            // Same walk as the left side, passing the same aggregate flag.
            foreach (var addition in logicalExpression.Operands)
            {
                foreach (var idReference in GetIdReferences(addition, includeAggregateComponents))
                {
                    yield return idReference;
                }
            }
        }

        /// <summary>
        /// Rebuilds a declared array identifier's integer indices as expression trees of the same
        /// shape a parsed index has, so the generic addition walker can later traverse them like
        /// any other index expression.
        /// </summary>
        private static List<IKrlAddition> CreateIndices(Id id)
        {
            // An identifier without an indexer yields an empty list; the indices are copied so
            // later changes to the identifier do not affect the loop.
            var indices = id.HasIndexer() ? new List<int>(id.Indices) : new List<int>();

            var expressions = new List<IKrlAddition>();
            foreach (var index in indices)
            {
                // Each index becomes a constant carrying the identifier's module: for indices [2,
                // 5] two constants, 2 and 5, are created.
                var indexInt = new ConstantInteger(index)
                    {
                        Module = id.Module
                    };
                // The nesting built below is addition, then multiplication, then unary, then
                // negation, then the constant, matching the path the addition walker follows to
                // reach a term.
                var arrayIndex = new Addition
                    {
                        Module = id.Module
                    };
                // The multiplication carries no module, unlike the addition and the constant.
                var arrayIndexMultiplication = new Multiplication();
                arrayIndex.Operands.Add(arrayIndexMultiplication);
                // The negation only wraps the term to keep the expected tree shape; nothing here
                // marks the value as negated.
                var arrayIndexNegation = new Negation
                    {
                        Term = indexInt
                    };
                // The unary wraps the negation because the addition walker reads each term through
                // unary.Negation.Term.
                var arrayIndexUnary = new Unary
                    {
                        Negation = arrayIndexNegation
                    };
                arrayIndexMultiplication.Operands.Add(arrayIndexUnary);
                // One addition per index, in the original index order, so [2, 5] returns two
                // additions in that order.
                expressions.Add(arrayIndex);
            }
            return expressions;
        }

        /// <summary>
        /// The statement's own reference comes first, then its expression's references, then for
        /// outputs the delay, minimum and maximum expressions.
        /// </summary>
        private static IEnumerable<IKrlIdentifierReference> GetIdReferences(AnalogBase analogBase)
        {
            // Yielded directly, without the null check that the single-reference overload applies.
            yield return analogBase.IdReference;
            foreach (var idReference in GetIdReferences(analogBase.Expression, false))
            {
                yield return idReference;
            }
            // Delay, minimum and maximum are each optional and are skipped when null; none of them
            // collects aggregate components.
            var analogOutput = analogBase as AnalogOutput;
            if (analogOutput != null)
            {
                if (analogOutput.Delay != null)
                {
                    foreach (var idReference in GetIdReferences(analogOutput.Delay, false))
                    {
                        yield return idReference;
                    }
                }
                if (analogOutput.Minimum != null)
                {
                    foreach (var idReference in GetIdReferences(analogOutput.Minimum, false))
                    {
                        yield return idReference;
                    }
                }
                if (analogOutput.Maximum != null)
                {
                    foreach (var idReference in GetIdReferences(analogOutput.Maximum, false))
                    {
                        yield return idReference;
                    }
                }
            }
        }

        /// <summary>
        /// The body comes before the until condition, mirroring the source order of the loop.
        /// </summary>
        private static IEnumerable<IKrlIdentifierReference> GetIdReferences(Repeat repeat)
        {
            foreach (var idReference in GetIdReferences(repeat.Statements))
            {
                yield return idReference;
            }
            // A loop without an until clause contributes only its body.
            if (repeat.Until != null)
            {
                foreach (var idReference in GetIdReferences(repeat.Until.Expression))
                {
                    yield return idReference;
                }
            }
        }

        /// <summary>
        /// The condition is walked first, then the call's arguments, then the priority expression,
        /// none with aggregate components.
        /// </summary>
        private static IEnumerable<IKrlIdentifierReference> GetIdReferences(InterruptDeclaration interrupt)
        {
            foreach (var idReference in GetIdReferences(interrupt.Condition))
            {
                yield return idReference;
            }
            foreach (var idReference in GetIdReferences(interrupt.Call, false))
            {
                yield return idReference;
            }
            foreach (var idReference in GetIdReferences(interrupt.Priority, false))
            {
                yield return idReference;
            }
        }

        /// <summary>
        /// The condition comes first, then the then-branch, then the else-branch if present.
        /// </summary>
        private static IEnumerable<IKrlIdentifierReference> GetIdReferences(If ifStatement)
        {
            foreach (var idReference in GetIdReferences(ifStatement.Expression))
            {
                yield return idReference;
            }
            // The holder's statements are copied into a list because the statement walker takes an
            // IList.
            foreach (var idReference in GetIdReferences(ifStatement.ThenStatements.GetStatements().ToList()))
            {
                yield return idReference;
            }
            // A missing else-branch is skipped rather than walked.
            if (ifStatement.ElseStatements != null)
            {
                foreach (var idReference in GetIdReferences(ifStatement.ElseStatements.GetStatements().ToList()))
                {
                    yield return idReference;
                }
            }
        }

        /// <summary>
        /// All block-level assignments are walked before any entry.
        /// </summary>
        private static IEnumerable<IKrlIdentifierReference> GetIdReferences(PtpSplineBlock splinePtp)
        {
            foreach (var  assignment in splinePtp.Assignments)
            {
                foreach (var idReference in GetIdReferences(assignment))
                {
                    yield return idReference;
                }
            }
            // Each entry is either a segment or a trigger; an entry that is neither contributes
            // nothing.
            foreach (var splineEntry in splinePtp.Entries)
            {
                var splineSegment = splineEntry as SplineSegment;
                if (splineSegment != null)
                {
                    foreach (var idReference in GetIdReferences(splineSegment))
                    {
                        yield return idReference;
                    }
                }
                else
                {
                    // Only the trigger wrapped by the entry is walked.
                    var splineTrigger = splineEntry as SplTrigger;
                    if (splineTrigger != null)
                    {
                        foreach (var idReference in GetIdReferences(splineTrigger.Trigger))
                        {
                            yield return idReference;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same order as the point-to-point walker: block assignments, then the entries in order.
        /// </summary>
        private static IEnumerable<IKrlIdentifierReference> GetIdReferences(SplineBlock spline)
        {
            foreach (var assignment in spline.Assignments)
            {
                foreach (var idReference in GetIdReferences(assignment))
                {
                    yield return idReference;
                }
            }
            foreach (var splineEntry in spline.Entries)
            {
                var splineSegment = splineEntry as SplineSegment;
                if (splineSegment != null)
                {
                    foreach (var idReference in GetIdReferences(splineSegment))
                    {
                        yield return idReference;
                    }
                }
                else
                {
                    var splineTrigger = splineEntry as SplTrigger;
                    if (splineTrigger != null)
                    {
                        foreach (var idReference in GetIdReferences(splineTrigger.Trigger))
                        {
                            yield return idReference;
                        }
                    }
                    // This check is not in an else, so a non-segment entry is tested both as a
                    // trigger and as a time block.
                    var timeBlock = splineEntry as TimeBlockBase;
                    if (timeBlock != null)
                    {
                        foreach (var idReference in GetIdReferences(timeBlock.Expression))
                        {
                            yield return idReference;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The switch expression is walked first, then the cases in order, then the default block.
        /// </summary>
        private static IEnumerable<IKrlIdentifierReference> GetIdReferences(Switch switchStatement)
        {
            foreach (var idReference in GetIdReferences(switchStatement.Expression))
            {
                yield return idReference;
            }
            foreach (var caseBlock in switchStatement.Cases)
            {
                // Only constant identifier case labels produce references; other label kinds are
                // filtered out by type.
                var idSwitchIdEnumerable = caseBlock.SwitchIds.OfType<ConstantIdSwitchId>();
                foreach (var switchId in idSwitchIdEnumerable)
                {
                    // One reference is produced per constant identifier label, before the
                    // references in that case's body.
                    yield return switchId.GetIdReference();
                }
                foreach (var idReference in GetIdReferences(caseBlock.Statements))
                {
                    yield return idReference;
                }
            }
            if (switchStatement.Default != null)
            {
                foreach (var idReference in GetIdReferences(switchStatement.Default.Statements))
                {
                    yield return idReference;
                }
            }
        }

        /// <summary>
        /// Delay, path and priority expressions come first, then the call's arguments, then the
        /// assignment's target and value, all with aggregate components off.
        /// </summary>
        private static IEnumerable<IKrlIdentifierReference> GetIdReferences(IKrlTrigger trigger)
        {
            foreach (var idReference in GetIdReferences(trigger.DelayExpression, false))
            {
                yield return idReference;
            }
            foreach (var idReference in GetIdReferences(trigger.PathExpression, false))
            {
                yield return idReference;
            }
            foreach (var idReference in GetIdReferences(trigger.PrioExpression, false))
            {
                yield return idReference;
            }
            foreach (var idReference in GetIdReferences(trigger.Call, false))
            {
                yield return idReference;
            }
            // The assignment walker returns the target's index references before the target
            // itself, then the right-hand side.
            foreach (var idReference in GetIdReferences(trigger.Assignment, false))
            {
                yield return idReference;
            }
        }

        /// <summary>
        /// Declarations carry identifiers rather than references, so a new reference is built for
        /// each declared identifier; anything that is not identifiable yields nothing.
        /// </summary>
        private static IEnumerable<IdReference> GetIdReferences(IKrlDeclaration declaration)
        {
            // Every declaration that exposes its identifiers is handled, not only variable
            // declarations.
            var variableDeclaration = declaration as IIdentifiable;
            if (variableDeclaration != null)
            {
                foreach (var id in variableDeclaration.GetIds())
                {
                    // New reference objects are created on every enumeration, so references from
                    // two walks are never the same instances; each keeps the identifier's
                    // position, points to the declaration as its parent and is marked as an
                    // initialization access.
                    var idReference = new IdReference(id.As<Id>())
                        {
                            Module = id.Module.AsModuleAllowNull(),
                            Line = id.Line,
                            Column = id.Column,
                            AccessMode = AccessMode.Initialization,
                            Parent = declaration.As<KrlElement>()
                        };
                    // For an array declaration the constant indices are rebuilt as index
                    // expressions so the reference looks like a parsed indexed access.
                    if (id.IsArrayAccess)
                    {
                        var expressions = CreateIndices(id.As<Id>());
                        idReference.Indices = expressions;
                    }
                    yield return idReference;
                }
            }
        }

        /// <summary>
        /// The segment's point comes first, then its assignments; circular segments add their help
        /// point and angle.
        /// </summary>
        private static IEnumerable<IKrlIdentifierReference> GetIdReferences(SplineSegment segment)
        {
            foreach (var idReference in GetIdReferences(segment.Point))
            {
                yield return idReference;
            }
            foreach (var assignment in segment.Assignments)
            {
                foreach (var idReference in GetIdReferences(assignment))
                {
                    yield return idReference;
                }
            }
            // Only circular segments have a help point and an angle to walk.
            var circ = segment as SCirc;
            if (circ != null)
            {
                foreach (var idReference in GetIdReferences(circ.HelpPoint))
                {
                    yield return idReference;
                }
                foreach (var idReference in GetIdReferences(circ.Angle, false))
                {
                    yield return idReference;
                }
            }
        }

        /// <summary>
        /// A null geometric expression yields nothing; otherwise the left operand contributes only
        /// when it is an identifier operand.
        /// </summary>
        private static IEnumerable<IdReference> GetIdReferences(IKrlGeometricExpression expression)
        {
            if (expression != null)
            {
                // Left operands of other kinds contribute nothing.
                var operandId = expression.LeftOperand as GeometricOperandId;
                if (operandId != null)
                {
                    yield return operandId.IdReference;
                }
                // The right operand is walked recursively, so references from the whole chain of
                // operands are collected.
                foreach (var idReference in GetIdReferences(expression.RightOperand))
                {
                    yield return idReference;
                }
            }
        }

        /// <summary>
        /// A null call yields nothing; only the arguments are walked, and the called name itself is
        /// not yielded.
        /// </summary>
        private static IEnumerable<IKrlIdentifierReference> GetIdReferences(IKrlCall call, bool includeAggregateComponents = false)
        {
            if (call == null)
            {
                yield break;
            }
            // Each argument is walked in order, passing the caller's aggregate flag.
            foreach (var expression in call.Arguments)
            {
                foreach (var idReference in GetIdReferences(expression, includeAggregateComponents))
                {
                    yield return idReference;
                }
            }
        }

        /// <summary>
        /// Walks an addition down to its terms through each multiplication and unary, yielding
        /// references from identifier terms, bracketed expressions, nested calls and, when
        /// requested, constant aggregates.
        /// </summary>
        private static IEnumerable<IKrlIdentifierReference> GetIdReferences(IKrlAddition addition, bool includeAggregateComponents = false)
        {
            if (addition == null)
            {
                yield break;
            }
            // Every term sits at addition, multiplication, unary, negation, term; the tree built
            // by CreateIndices has the same shape.
            foreach (var multiplication in addition.Operands)
            {
                foreach (var unary in multiplication.Operands)
                {
                    // A term can match several of the type tests below, and each matching test
                    // contributes.
                    var term = unary.Negation.Term;
                    var reference = term as IdReference;
                    if (reference != null)
                    {
                        // The referenced identifier is yielded before its indices: for a[i, j] the
                        // order is a, i, j.
                        yield return reference;
                        // Index expressions are walked without the aggregate flag, however it was
                        // set for the outer expression.
                        if (reference.HasIndices())
                        {
                            foreach (var arrayIndex in reference.Indices)
                            {
                                foreach (var idReference in GetIdReferences(arrayIndex))
                                {
                                    yield return idReference;
                                }
                            }
                        }
                    }
                    // A bracketed term is walked as a full expression through the expression
                    // overload.
                    var bracketExpression = term as IKrlExpressionWithBrackets;
                    if (bracketExpression != null)
                    {
                        foreach (var idReference in GetIdReferences(bracketExpression))
                        {
                            yield return idReference;
                        }
                    }
                    // A call appearing as a term has its arguments walked with the same aggregate
                    // flag.
                    var call = term as IKrlCall;
                    if (call != null)
                    {
                        foreach (var idReference in GetIdReferences(call, includeAggregateComponents))
                        {
                            yield return idReference;
                        }
                    }
                    // Aggregate components are only collected on request; each component yields
                    // its own reference.
                    if (includeAggregateComponents)
                    {
                        var constantAggregate = term as ConstantAggregate;
                        if (constantAggregate != null)
                        {
                            // Components are yielded in their stored order, one reference per
                            // component.
                            foreach (var component in constantAggregate.Value.Components)
                            {
                                yield return component.IdReference;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Used for assignment targets and geometric points; a null reference yields nothing.
        /// </summary>
        private static IEnumerable<IKrlIdentifierReference> GetIdReferences(IKrlIdentifierReference idReference)
        {
            if (idReference == null)
            {
                yield break;
            }
            // Unlike the addition walker, index references come first here: for a target a[i] the
            // order is i, then a.
            if (idReference.HasIndices())
            {
                foreach (var expression in idReference.Indices)
                {
                    foreach (var idReferenceIndeces in GetIdReferences(expression))
                    {
                        yield return idReferenceIndeces;
                    }
                }
            }
            // The reference itself is always yielded last, indexed or not.
            yield return idReference;
        }

        /// <summary>
        /// A null assignment yields nothing; the target side is walked before the value side.
        /// </summary>
        private static IEnumerable<IKrlIdentifierReference> GetIdReferences(IKrlAssignment assignment, bool includeAggregateComponents = false)
        {
            if (assignment == null)
            {
                yield break;
            }
            // The target side is walked without the aggregate flag.
            foreach (var idReference in GetIdReferences(assignment.IdReference))
            {
                yield return idReference;
            }

            // Only the value side receives the aggregate flag, so components of an aggregate
            // constant on the right can be collected.
            foreach (var expression in GetIdReferences(assignment.Expression, includeAggregateComponents))
            {
                yield return expression;
            }
        }
   }
}
