/*
 * Models a RETURN statement whose value expression is optional. ToKrl writes the keyword with or
 * without the rendered expression, then any comment. Clone copies position data and the comment
 * and clones the expression. GetElements exposes the expression to tree walkers, and AcceptVisitor
 * dispatches to VisitReturn.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
	/// <summary>
	///     RETURN ... <br />
	///     Return a value in a function
	/// </summary>
	internal class Return : InstructionFlow, IMultiElementLine, IKrlReturn
	{
		/// <summary>
		/// Null means a bare RETURN with no value; ToKrl and GetElements both check for this case.
		/// </summary>
		public IKrlExpression Expression { get; set; }

		#region Methods

		/// <inheritdoc />
		public override string ToKrl(IFormatterContext context)
		{
			// With no expression no space follows the keyword, so the output is "RETURN" and not
			// "RETURN ".
			if (Expression == null) {
				return this.AppendCommentIfExisting(context.GetIndentation() + "RETURN");
			}
			return this.AppendCommentIfExisting(context.GetIndentation() + "RETURN " + Expression.ToKrl(context));
		}

		/// <inheritdoc />
		public override object Clone()
		{
			// Create the new statement
			Return returnStatement = new Return {
				Line = Line,
				Column = Column,
				ParsedToLine = ParsedToLine,
				EndColumn = EndColumn,
				Comment = Comment
			};
			returnStatement.Expression = CloneProperty(returnStatement, x => x.Expression);
			returnStatement.CommentElement = CloneProperty(returnStatement, x => x.CommentElement);

			//Return the clone
			return returnStatement;
		}

		/// <inheritdoc />
		public IEnumerable<IKrlNode> GetElements()
		{
			// A bare RETURN yields an empty sequence, so callers never receive a null element.
			if (Expression != null) {
				yield return Expression;
			}
		}

		/// <inheritdoc />
		public override void AcceptVisitor([NotNull]IStatementVisitor visitor)
		{
			if (visitor == null) {
				throw new ArgumentNullException(nameof(visitor));
			}

			visitor.VisitReturn(this);
		}

		#endregion
	}
}
