/*
 * Walks a parsed model of statements and expressions to collect the function calls they make, the
 * identifier references they contain, and the element that starts on a given source line. The
 * public GetCalls and GetIdReferences entry points test each statement's type and pass each part
 * to a private overload for that node kind, which recurses through comparable, arithmetic and
 * factor nodes. All of these are lazy iterators, so nothing is searched until the result is
 * enumerated. The type tests are separate ifs, so a statement matching several of them contributes
 * from each. The GetElementAt methods scan items in source order and stop early, so they rely on
 * items being sorted by start line.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Krl
{
	/// <summary>
	/// Holds no state of its own; each method reads only the model passed to it.
	/// </summary>
	public static class ModelWalker
	{
		/// <summary>
		/// Collects calls in depth-first source order from a statement sequence: Call statements
		/// themselves, calls inside the expressions of assignments, conditions, returns, loop
		/// bounds, interrupts, pulses and until clauses, and calls in blocks reached through
		/// IStatementHolder.
		/// </summary>
		public static IEnumerable<Call> GetCalls(IEnumerable<Statement> statements)
		{
			// The input is copied to a list once enumeration starts, so a lazily produced sequence
			// is enumerated only a single time.
			var localStatements = statements.ToList();
			foreach (var statement in localStatements)
			{
				if (statement is Call call)
				{
					yield return call;
				}

				if (statement is Assignment assign)
				{
					foreach (var callInner in GetCalls(assign.Expression))
					{
						yield return callInner;
					}
				}

				if (statement is If @if)
				{
					foreach (var callInner in GetCalls(@if.Expression))
					{
						yield return callInner;
					}
				}

				if (statement is Return @return)
				{
					foreach (var callInner in GetCalls(@return.Expression))
					{
						yield return callInner;
					}
				}

				// Both loop bounds are optional; a missing From or To contributes nothing.
				if (statement is For forStatements)
				{
					if (forStatements.From != null)
					{
						foreach (var callInner in GetCalls(forStatements.From.Expression))
						{
							yield return callInner;
						}
					}

					if (forStatements.To != null)
					{
						// Passing null explicitly selects the recursive, name-filtering overload,
						// so the To bound is searched through call arguments and parenthesized
						// sub-expressions, like the other statement expressions here.
						foreach (var callInner in GetCalls(forStatements.To, null))
						{
							yield return callInner;
						}
					}
				}

				// An interrupt yields calls from its condition first, then the handler call it
				// declares, if it has one.
				if (statement is Interrupt statementsInner)
				{
					foreach (var callInner in GetCalls(statementsInner.Condition))
					{
						yield return callInner;
					}

					if (statementsInner.Call != null)
					{
						yield return statementsInner.Call;
					}
				}

				if (statement is Pulse pulse)
				{
					foreach (var callInner in GetCalls(pulse.Expression))
					{
						yield return callInner;
					}
				}

				if (statement is While @while)
				{
					foreach (var callInner in GetCalls(@while.Expression))
					{
						yield return callInner;
					}
				}

				// Any statement that holds a block is recursed into after the checks above, so
				// calls in its own expressions come before calls in its body.
				if (statement is Interfaces.IStatementHolder holder)
				{
					foreach (var callInner in GetCalls(holder.GetStatements()))
					{
						yield return callInner;
					}
				}

				// The Until clause is optional, and this branch searches only its expression.
				if (statement is Repeat repeat)
				{
					if (repeat.Until != null)
					{
						foreach (var callInner in GetCalls(repeat.Until.Expression))
						{
							yield return callInner;
						}
					}
				}

				if (statement is Until until)
				{
					foreach (var callInner in GetCalls(until.Expression))
					{
						yield return callInner;
					}
				}
			}
		}

		/// <summary>
		/// Searches an arithmetic expression's factors in pre-order. A call factor is yielded when
		/// no name is given or its function name matches ignoring case. Its arguments are then
		/// searched with the same filter whether or not it matched. Example: for f(g(1)) with name
		/// g, f is skipped and g is yielded; with no name, f comes before g.
		/// </summary>
		private static IEnumerable<Call> GetCalls(ExpressionArithmetic expression, string name = null)
		{
			if (expression == null)
			{
				yield break;
			}

			foreach (var arithmeticEntity in expression.Entities)
			{
				if (arithmeticEntity.Factor is ExpressionFactorCall factorCall)
				{
					if (factorCall.Call != null)
					{
						if (name == null
							|| name.Equals(factorCall.Call.FunctionName, StringComparison.InvariantCultureIgnoreCase))
						{
							yield return factorCall.Call;
						}

						foreach (var expr in factorCall.Call.Arguments)
						{
							foreach (var callInner in GetCalls(expr, name))
							{
								yield return callInner;
							}
						}
					}
				}

				// Parenthesized sub-expressions are searched with the same name filter.
				if (arithmeticEntity.Factor is ExpressionFactorExpression factorExpression)
				{
					foreach (var callInner in GetCalls(factorExpression.Expr, name))
					{
						yield return callInner;
					}
				}
			}
		}

		/// <summary>
		/// Searches the arithmetic part of each entity in a comparable expression; a null
		/// comparable, such as a missing right side, yields nothing.
		/// </summary>
		private static IEnumerable<Call> GetCalls(ExpressionComparable expressionComparable, string name = null)
		{
			if (expressionComparable == null)
			{
				yield break;
			}

			foreach (var comparableEntity in expressionComparable.Entities)
			{
				foreach (var call in GetCalls(comparableEntity.ArithmeticExpression, name))
				{
					yield return call;
				}
			}
		}

		/// <summary>
		/// Public entry for a single expression: calls on the left comparable come before those on
		/// the right. With no name it yields the same calls as the private single-argument
		/// overload, which code inside this class binds to instead.
		/// </summary>
		public static IEnumerable<Call> GetCalls(Expression expression, string name = null)
		{
			if (expression == null)
			{
				yield break;
			}

			foreach (var call in GetCalls(expression.ComparableLeft, name))
			{
				yield return call;
			}

			foreach (var call in GetCalls(expression.ComparableRight, name))
			{
				yield return call;
			}
		}

		/// <summary>
		/// Filters the statement walk by function name, ignoring case under the invariant culture;
		/// null entries are skipped.
		/// </summary>
		public static IEnumerable<Call> GetCalls(string name, IEnumerable<Statement> statements)
		{
			foreach (var call in GetCalls(statements))
			{
				if (call != null
					&& call.FunctionName.Equals(name, StringComparison.InvariantCultureIgnoreCase))
				{
					yield return call;
				}
			}
		}

		/// <summary>
		/// Filters every id reference in the statements, declarations included, by name ignoring
		/// case. References that are null or have no name are skipped.
		/// </summary>
		public static IEnumerable<IdReference> GetIdReferences(string name, IList<Statement> statements)
		{
			foreach (var idReference in GetIdReferences(statements))
			{
				if (idReference != null
					&& idReference.Name != null
					&& idReference.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
				{
					yield return idReference;
				}
			}
		}

		/// <summary>
		/// Lists identifier references statement by statement: declared ids unless
		/// withoutDeclaration is true, then assignment targets, arguments, motion points,
		/// conditions and nested blocks. Array indices are listed before the id they index. A null
		/// or empty list yields nothing.
		/// </summary>
		public static IEnumerable<IdReference> GetIdReferences(IList<Statement> statements, bool withoutDeclaration = false)
		{
			if (statements == null)
			{
				yield break;
			}

			if (statements.Count == 0)
			{
				yield break;
			}

			foreach (var statement in statements)
			{
				// The flag affects only this level. Nested blocks below are walked with false
				// passed explicitly, so declarations inside them are listed whatever the caller
				// chose.
				if (!withoutDeclaration && statement is DeclarationStatement declarationStatement)
				{
					foreach (var idReference in GetIdReferences(declarationStatement))
					{
						yield return idReference;
					}
				}

				if (statement is Assignment assignment)
				{
					foreach (var idReference in GetIdReferences(assignment))
					{
						yield return idReference;
					}
				}

				if (statement is Call call)
				{
					foreach (var idReference in GetIdReferences(call))
					{
						yield return idReference;
					}
				}

				if (statement is Circ circ)
				{
					foreach (var idReference in GetIdReferences(circ.Point))
					{
						yield return idReference;
					}

					foreach (var idReference in GetIdReferences(circ.HelpPoint))
					{
						yield return idReference;
					}

					foreach (var idReference in GetIdReferences(circ.Angel))
					{
						yield return idReference;
					}
				}

				if (statement is For forStatement)
				{
					foreach (var idReference in GetIdReferences(forStatement.To))
					{
						yield return idReference;
					}

					foreach (var idReference in GetIdReferences(forStatement.From))
					{
						yield return idReference;
					}

					foreach (var idReference in GetIdReferences(forStatement.Statements, false))
					{
						yield return idReference;
					}
				}

				if (statement is If ifStatement)
				{
					foreach (var idReference in GetIdReferences(ifStatement.Expression))
					{
						yield return idReference;
					}

					// The Then block is converted to a list because this overload takes an IList;
					// the Else block may be absent.
					foreach (var idReference in GetIdReferences(ifStatement.StatementsThen.GetStatements().ToList(), false))
					{
						yield return idReference;
					}

					if (ifStatement.StatementsElse != null)
					{
						foreach (var idReference in GetIdReferences(ifStatement.StatementsElse.GetStatements().ToList(), false))
						{
							yield return idReference;
						}
					}
				}

				if (statement is Interrupt interrupt)
				{
					foreach (var idReference in GetIdReferences(interrupt.Condition))
					{
						yield return idReference;
					}

					foreach (var idReference in GetIdReferences(interrupt.Call))
					{
						yield return idReference;
					}

					foreach (var idReference in GetIdReferences(interrupt.Priority))
					{
						yield return idReference;
					}
				}

				if (statement is Lin lin)
				{
					foreach (var idReference in GetIdReferences(lin.Point))
					{
						yield return idReference;
					}
				}

				if (statement is Ptp ptp)
				{
					foreach (var idReference in GetIdReferences(ptp.Point))
					{
						yield return idReference;
					}
				}

				if (statement is Pulse pulse)
				{
					foreach (var idReference in GetIdReferences(pulse))
					{
						yield return idReference;
					}
				}

				if (statement is Repeat repeat)
				{
					foreach (var idReference in GetIdReferences(repeat.Statements, false))
					{
						yield return idReference;
					}

					if (repeat.Until != null)
					{
						foreach (var idReference in GetIdReferences(repeat.Until.Expression))
						{
							yield return idReference;
						}
					}
				}

				if (statement is Until until)
				{
					foreach (var idReference in GetIdReferences(until.Expression))
					{
						yield return idReference;
					}
				}

				if (statement is Return @return)
				{
					foreach (var idReference in GetIdReferences(@return.Expression))
					{
						yield return idReference;
					}
				}

				// A spline's own assignments come first, then each entry: segments go through the
				// segment overload and trigger entries through their wrapped Trigger. Entries of
				// any other kind contribute nothing.
				if (statement is Spline spline)
				{
					foreach (var splineAssignment in spline.Assignments)
					{
						foreach (var idReference in GetIdReferences(splineAssignment))
						{
							yield return idReference;
						}
					}

					foreach (var entry in spline.Entries)
					{
						if (entry is SplineSegment segment)
						{
							foreach (var idReference in GetIdReferences(segment))
							{
								yield return idReference;
							}
						}
						else if (entry is SplTrigger trigger)
						{
							foreach (var idReference in GetIdReferences(trigger.Trigger))
							{
								yield return idReference;
							}
						}
					}
				}

				// Walked the same way as a Spline: assignments first, then segment and trigger
				// entries.
				if (statement is SplinePtp splinePtp)
				{
					foreach (var splineAssignment in splinePtp.Assignments)
					{
						foreach (var idReference in GetIdReferences(splineAssignment))
						{
							yield return idReference;
						}
					}

					foreach (var entry in splinePtp.Entries)
					{
						if (entry is SplineSegment segment)
						{
							foreach (var idReference in GetIdReferences(segment))
							{
								yield return idReference;
							}
						}
						else if (entry is SplTrigger trigger)
						{
							foreach (var idReference in GetIdReferences(trigger.Trigger))
							{
								yield return idReference;
							}
						}
					}
				}

				// A segment that is itself the statement is walked the same way as one found
				// inside a spline.
				if (statement is SplineSegment splineSegment)
				{
					foreach (var idReference in GetIdReferences(splineSegment))
					{
						yield return idReference;
					}
				}

				if (statement is Switch statementSwitch)
				{
					foreach (var idReference in GetIdReferences(statementSwitch.Expression))
					{
						yield return idReference;
					}

					foreach (var caseBlock in statementSwitch.Cases)
					{
						// Only case labels that are constant ids produce references, because
						// OfType filters out other label kinds. Each label builds its own
						// reference through GetIdReference.
						var ids = caseBlock.SwitchIds.OfType<ConstantIdSwitchId>();
						foreach (var id in ids)
						{
							yield return id.GetIdReference();
						}

						foreach (var idReference in GetIdReferences(caseBlock.Statements, false))
						{
							yield return idReference;
						}
					}

					// The default block is optional.
					if (statementSwitch.Default != null)
					{
						foreach (var idReference in GetIdReferences(statementSwitch.Default.Statements, false))
						{
							yield return idReference;
						}
					}
				}

				if (statement is Trigger triggerStatement)
				{
					foreach (var idReference in GetIdReferences(triggerStatement))
					{
						yield return idReference;
					}
				}

				if (statement is WaitFor waitFor)
				{
					foreach (var idReference in GetIdReferences(waitFor.Expression))
					{
						yield return idReference;
					}
				}

				if (statement is WaitSec waitSec)
				{
					foreach (var idReference in GetIdReferences(waitSec.Seconds))
					{
						yield return idReference;
					}
				}

				if (statement is While whileStatement)
				{
					foreach (var idReference in GetIdReferences(whileStatement.Expression))
					{
						yield return idReference;
					}

					foreach (var idReference in GetIdReferences(whileStatement.Statements, false))
					{
						yield return idReference;
					}
				}

				if (statement is Loop loop)
				{
					foreach (var idReference in GetIdReferences(loop.Statements, false))
					{
						yield return idReference;
					}
				}

				if (statement is MoveEmi moveEmi)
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
			}
		}

		/// <summary>
		/// Lists references from a trigger's delay, path and priority expressions, then from its
		/// call, pulse and assignment. The Call, Pulse and Assignment overloads return nothing for
		/// null, so a trigger need not have all three.
		/// </summary>
		private static IEnumerable<IdReference> GetIdReferences(Trigger trigger)
		{
			foreach (var idReference in GetIdReferences(trigger.DelayExpression))
			{
				yield return idReference;
			}

			foreach (var idReference in GetIdReferences(trigger.PathExpression))
			{
				yield return idReference;
			}

			foreach (var idReference in GetIdReferences(trigger.PrioExpression))
			{
				yield return idReference;
			}

			foreach (var idReference in GetIdReferences(trigger.Call))
			{
				yield return idReference;
			}

			foreach (var idReference in GetIdReferences(trigger.Pulse))
			{
				yield return idReference;
			}

			foreach (var idReference in GetIdReferences(trigger.Assignment))
			{
				yield return idReference;
			}
		}

		/// <summary>
		/// Turns each declared id into a new IdReference that carries its name, module and parse
		/// position. Declarations that do not implement IIdentifiable yield nothing.
		/// </summary>
		private static IEnumerable<IdReference> GetIdReferences(DeclarationStatement declarationStatement)
		{
			if (declarationStatement.Declaration is Interfaces.IIdentifiable withId)
			{
				foreach (var id in withId.GetIds())
				{
					var idReference = new IdReference
					{
						Name = id.Name,
						Module = id.Module,
						ParsedFromLine = id.ParsedFromLine,
						ParsedFromColumn = id.ParsedFromColumn,
					};

					// Array declarations get their integer indices rebuilt as constant
					// expressions, matching the expression-based Indices of references found in
					// code.
					if (id.IsArrayAccess)
					{
						var indices = CreateIndices(id);

						idReference.Indices = indices;
					}

					yield return idReference;
				}
			}
		}

		/// <summary>
		/// Wraps each integer index of the id in an arithmetic expression that holds a single
		/// integer constant, tagged with the id's module. Example: indices 2 and 5 give two
		/// expressions, holding constants 2 and 5. An id with no indices gives an empty list.
		/// </summary>
		private static List<ExpressionArithmetic> CreateIndices(Id id)
		{
			var indices = new List<int>(id.Indices);
			var expressionIndices = new List<ExpressionArithmetic>();

			foreach (var idx in indices)
			{
				var constant = new ConstantInteger(idx) { Module = id.Module, };
				var entities = new List<ExpressionArithmeticEntity>
				{
					new ExpressionArithmeticEntity(new ExpressionFactorConstant(constant, id.Module), id.Module),
				};

				expressionIndices.Add(new ExpressionArithmetic(entities, id.Module));
			}

			return expressionIndices;
		}

		/// <summary>
		/// This single-argument overload is the one chosen for every statement-level call that
		/// passes only an expression, because C# prefers it over the overload with an optional
		/// name. It searches each comparable's arithmetic expressions recursively, so calls nested
		/// in arguments or in parentheses are also returned from these statements.
		/// </summary>
		private static IEnumerable<Call> GetCalls(Expression expression)
		{
			if (expression == null)
			{
				yield break;
			}

			if (expression.ComparableLeft != null)
			{
				foreach (var comparableEntity in expression.ComparableLeft.Entities)
				{
					if (comparableEntity.ArithmeticExpression != null)
					{
						foreach (var callInner in GetCalls(comparableEntity.ArithmeticExpression, null))
						{
							yield return callInner;
						}
					}
				}
			}

			if (expression.ComparableRight != null)
			{
				foreach (var comparableEntity in expression.ComparableRight.Entities)
				{
					if (comparableEntity.ArithmeticExpression != null)
					{
						foreach (var callInner in GetCalls(comparableEntity.ArithmeticExpression, null))
						{
							yield return callInner;
						}
					}
				}
			}
		}

		/// <summary>
		/// Lists the segment's target point, then its assignments, then, for a circular segment,
		/// its help point and angle.
		/// </summary>
		private static IEnumerable<IdReference> GetIdReferences(SplineSegment segment)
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

			if (segment is SplCirc circ)
			{
				foreach (var idReference in GetIdReferences(circ.HelpPoint))
				{
					yield return idReference;
				}

				foreach (var idReference in GetIdReferences(circ.Angel))
				{
					yield return idReference;
				}
			}
		}

		/// <summary>
		/// Null yields nothing, so callers can pass a pulse they do not have. Otherwise it lists
		/// expression, index and value references in that order.
		/// </summary>
		private static IEnumerable<IdReference> GetIdReferences(Pulse pulse)
		{
			if (pulse == null)
			{
				yield break;
			}

			foreach (var idReference in GetIdReferences(pulse.Expression))
			{
				yield return idReference;
			}

			foreach (var idReference in GetIdReferences(pulse.Index))
			{
				yield return idReference;
			}

			foreach (var idReference in GetIdReferences(pulse.Value))
			{
				yield return idReference;
			}
		}

		/// <summary>
		/// A geometric expression whose value is a simple id contributes that id's reference first,
		/// then whatever its nested expression holds. Null yields nothing.
		/// </summary>
		private static IEnumerable<IdReference> GetIdReferences(ExpressionGeometric expr)
		{
			if (expr != null)
			{
				if (expr.Value is ExpressionGeometricSimpleId simpleId)
				{
					yield return simpleId.IdReference;
				}

				foreach (var idReference in GetIdReferences(expr.Expression))
				{
					yield return idReference;
				}
			}
		}

		/// <summary>
		/// Lists references from each argument in order; a null call yields nothing.
		/// </summary>
		private static IEnumerable<IdReference> GetIdReferences(Call call)
		{
			if (call == null)
			{
				yield break;
			}

			foreach (var expression in call.Arguments)
			{
				foreach (var idReference in GetIdReferences(expression))
				{
					yield return idReference;
				}
			}
		}

		/// <summary>
		/// Handles each factor by kind. An id contributes its index references and then itself, a
		/// parenthesized expression is searched recursively, and a call contributes its arguments'
		/// references. Factors of any other kind contribute nothing. Example: a[i+1] yields i, then
		/// a.
		/// </summary>
		private static IEnumerable<IdReference> GetIdReferences(ExpressionArithmetic expression)
		{
			if (expression == null)
			{
				yield break;
			}

			foreach (var expressionArithmeticEntity in expression.Entities)
			{
				if (expressionArithmeticEntity.Factor is ExpressionFactorId factorId)
				{
					if (factorId.IdReference != null)
					{
						foreach (var arrayIndex in factorId.IdReference.Indices)
						{
							foreach (var idReference in GetIdReferences(arrayIndex))
							{
								yield return idReference;
							}
						}
					}

					// The value is yielded even when IdReference is null, which is why the name
					// filter above checks for null.
					yield return factorId.IdReference;
				}

				if (expressionArithmeticEntity.Factor is ExpressionFactorExpression factorExpr)
				{
					foreach (var idReference in GetIdReferences(factorExpr.Expr))
					{
						yield return idReference;
					}
				}

				if (expressionArithmeticEntity.Factor is ExpressionFactorCall factorCall)
				{
					foreach (var idReference in GetIdReferences(factorCall.Call))
					{
						yield return idReference;
					}
				}
			}
		}

		/// <summary>
		/// The left comparable is read without a null check, so an expression reaching here is
		/// expected to have one; the right comparable is optional.
		/// </summary>
		private static IEnumerable<IdReference> GetIdReferences(Expression expression)
		{
			if (expression == null)
			{
				yield break;
			}

			var comparable = expression.ComparableLeft;
			foreach (var comparableEntity in comparable.Entities)
			{
				foreach (var idReference in GetIdReferences(comparableEntity.ArithmeticExpression))
				{
					yield return idReference;
				}
			}

			comparable = expression.ComparableRight;
			if (comparable != null)
			{
				foreach (var comparableEntity in comparable.Entities)
				{
					foreach (var idReference in GetIdReferences(comparableEntity.ArithmeticExpression))
					{
						yield return idReference;
					}
				}
			}
		}

		/// <summary>
		/// A reference's index expressions are listed before the reference itself, so a[b] yields b
		/// and then a.
		/// </summary>
		private static IEnumerable<IdReference> GetIdReferences(IdReference idReference)
		{
			if (idReference == null)
			{
				yield break;
			}

			foreach (var expressionArithmetic in idReference.Indices)
			{
				foreach (var indexReference in GetIdReferences(expressionArithmetic))
				{
					yield return indexReference;
				}
			}

			yield return idReference;
		}

		/// <summary>
		/// The assigned target, with its indices, comes before the references read on the
		/// right-hand side.
		/// </summary>
		private static IEnumerable<IdReference> GetIdReferences(Assignment assignment)
		{
			if (assignment == null)
			{
				yield break;
			}

			foreach (var idReference in GetIdReferences(assignment.IdReference))
			{
				yield return idReference;
			}

			foreach (var idReference in GetIdReferences(assignment.Expression))
			{
				yield return idReference;
			}
		}

		/// <summary>
		/// Finds what starts on a line inside a declaration list: the list itself if it starts
		/// there, otherwise the first declaration starting there. For a declaration without preset,
		/// given a column, it returns the id whose name span covers that column. The span is
		/// inclusive at both ends, so a name of length 3 at column 10 matches columns 10 to 13.
		/// Returns null when nothing starts on the line.
		/// </summary>
		public static KrlElement GetElementAt(DeclarationList declarationList, int line, int? column = null)
		{
			if (declarationList.ParsedFromLine == line)
			{
				return declarationList;
			}

			foreach (var declaration in declarationList.Items)
			{
				if (declaration.ParsedFromLine == line)
				{
					if (declaration is DeclarationWithoutPreset declarationWithout)
					{
						if (column.HasValue)
						{
							foreach (var id in declarationWithout.Ids)
							{
								if (id.ParsedFromColumn <= column.Value
									&& id.ParsedFromColumn + id.Name.Length >= column.Value)
								{
									return id;
								}
							}
						}

						return declarationWithout;
					}

					return declaration;
				}
			}

			return null;
		}

		public static KrlElement GetElementAt(Dat dat, int line, int? column = null)
		{
			KrlElement result = dat;

			foreach (var filePart in dat)
			{
				if (filePart is DeclarationList dl
					&& dl.ParsedFromLine <= line
					&& dl.ParsedToLine >= line)
				{
					return GetElementAt(dl, line, column);
				}

				if (filePart is KrlElement element)
				{
					if (element.ParsedFromLine > line)
					{
						return result;
					}

					result = element;
				}
			}

			// When the loop ends without a later element, the last element that started at or
			// before the line is returned.
			return result;
		}

		/// <summary>
		/// Finds the statement starting on a line in a block, searching nested blocks depth-first.
		/// A block that spans lines answers for its first and last line with its start and end
		/// elements. The scan stops at the first statement starting after the line, so statements
		/// must be in source order. Returns null if nothing starts on the line.
		/// </summary>
		public static KrlElement GetElementAt(Interfaces.IStatementHolder statementHolder, int line)
		{
			if (statementHolder is Interfaces.ISpanLines spanLines)
			{
				if (spanLines.StartLine == line)
				{
					return spanLines.StartElement;
				}

				if (spanLines.EndLine == line)
				{
					return spanLines.EndElement;
				}
			}

			foreach (var statement in statementHolder.GetStatements())
			{
				// A nested block is searched before this statement's line is compared or the break
				// is checked, so a match inside it is returned first.
				if (statement is Interfaces.IStatementHolder innerHolder)
				{
					var innerResult = GetElementAt(innerHolder, line);
					if (innerResult != null)
					{
						return innerResult;
					}
				}

				if (statement.ParsedFromLine == line)
				{
					return statement;
				}

				if (statement.ParsedFromLine > line)
				{
					break;
				}
			}

			return null;
		}
	}
}
