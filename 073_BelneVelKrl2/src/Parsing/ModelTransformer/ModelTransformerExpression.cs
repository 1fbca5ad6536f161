/*
 * Chooses the Expression node that an expression subtree fills, based on the parent. Under a
 * Negation it creates an EmbracedExpression term. When the parent is already an Expression, the
 * same object is returned, so nested expression nodes build into one. Otherwise it stores a new
 * Expression in the slot of the first matching statement type and returns it; unmatched parents go
 * to TransformerFallback.
 */
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
	internal class ModelTransformerExpression : BaseModelTransformer
	{
		public override object Transform(Antlr.Runtime.Tree.CommonTree tree, object parent)
		{
			var negation = parent as Negation;
			if (negation != null)
			{
				negation.Term = new EmbracedExpression();
				return negation.Term;
			}
			if (parent is Expression)
			{
				return parent;
			}

			// This instance is built before the type checks, but the StopWhen, MoveEmi and
			// AsyStatement branches create their own.
			var expression = new Expression();
			var interrupt = parent as InterruptDeclaration;
			if (interrupt != null)
			{
				interrupt.Condition = expression;
				return expression;
			}
			var assignment = parent as Assignment;
			if (assignment != null)
			{
				assignment.Expression = expression;
				return expression;
			}
			var call = parent as Call;
			if (call != null)
			{
				// Call arguments accumulate, one Expression per argument subtree, in parse order.
				call.Arguments.Add(expression);
				return expression;
			}
			var statement = parent as If;
			if (statement != null)
			{
				statement.Expression = expression;
				return expression;
			}
			var swtch = parent as Switch;
			if (swtch != null)
			{
				swtch.Expression = expression;
				return expression;
			}
			var whileStatement = parent as While;
			if (whileStatement != null)
			{
				whileStatement.Expression = expression;
				return expression;
			}
			var until = parent as Until;
			if (until != null)
			{
				until.Expression = expression;
				return expression;
			}
			var waitFor = parent as WaitFor;
			if (waitFor != null)
			{
				waitFor.Expression = expression;
				return expression;
			}
			var @return = parent as Return;
			if (@return != null)
			{
				@return.Expression = expression;
				return expression;
			}
			var stopWhen = parent as StopWhen;
			if (stopWhen != null)
			{
				stopWhen.Condition = new Expression();
				return stopWhen.Condition;
			}
			var moveEmi = parent as MoveEmi;
			if (moveEmi != null)
			{
				// The first expression fills Filter and a later one fills Exec; if Filter is
				// already set, for example by ModelTransformerFlt, this expression goes to Exec.
				if (moveEmi.Filter == null)
				{
					moveEmi.Filter = new Expression();
					return moveEmi.Filter;
				}
				moveEmi.Exec = new Expression();
				return moveEmi.Exec;
			}
			var timeBlockBase = parent as TimeBlockBase;
			if (timeBlockBase != null)
			{
				timeBlockBase.Expression = expression;
				return expression;
			}
			var asy = parent as AsyStatement;
			if (asy != null)
			{
				var asyExpression = new Expression();
				asy.AxisNumber = asyExpression;
				return asyExpression;
			}
			return TransformerFallback<Expression>(tree, parent);
		}
	}
}
