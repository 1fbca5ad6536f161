using System;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
	/// <summary>
	///     Repeat-Until-Loop <br />
	///     REPEAT... statements ...UNTIL &lt;exp&gt; <br />
	///     The statements are executed until condition gets true
	/// </summary>
	internal class Repeat : InstructionFlowHoldingStatements, IKrlRepeat
	{
		/// <summary>
		///     The until element that is responsible for the terminate condition
		/// </summary>
		private Until untilElement;

		/// <summary>
		///     Gets or sets the
		///     until element
		/// </summary>
		internal Until UntilElement
		{
			get { return this.untilElement; }

			// Setting the until element also links it back to this loop; a null value clears the
			// field without unlinking the old element.
			set
			{
				this.untilElement = value;
				if (this.untilElement != null) {
					this.untilElement.RepeatStatement = this;
				}
			}
		}

		#region IKrlRepeat Members

		/// <inheritdoc />
		public IKrlUntil Until => UntilElement;

		#endregion

		#region Methods

		/// <inheritdoc />
		public override string ToKrl(IFormatterContext context)
		{
			StringBuilder krl = new StringBuilder();

			// Build the repeat-until-loop statement
			krl.Append(context.GetIndentation() + "REPEAT");
			this.AppendCommentIfExisting(krl);
			krl.AppendLine();
			// Child statements are indented one level deeper than REPEAT and UNTIL; the decrease
			// must come before the until line is written.
			context.IncreaseIndent();
			foreach (IKrlStatement statement in this.Statements) {
				krl.AppendLine(statement.ToKrl(context));
			}
			context.DecreaseIndent();
			// Until is dereferenced without a check, so a loop with no until element throws here.
			krl.Append(this.Until.ToKrl(context));

			// Return the string
			return krl.ToString();
		}

		/// <inheritdoc />
		public override void AcceptVisitor([NotNull]IStatementVisitor visitor)
		{
			if (visitor == null) {
				throw new ArgumentNullException(nameof(visitor));
			}

			visitor.VisitRepeatLoop(this);
		}

		/// <inheritdoc />
		public override object Clone()
		{
			// Create the new statement
			Repeat repeatStatement = new Repeat {
				Line = Line,
				Column = Column,
				ParsedToLine = ParsedToLine,
				EndColumn = EndColumn,
				Comment = Comment
			};
			// The comment element is cloned against the new statement so it belongs to the clone,
			// not the original.
			repeatStatement.CommentElement = CloneProperty(repeatStatement, x => x.CommentElement);

			// Copy the child statements
			foreach (IKrlStatement child in this.Statements) {
				IKrlStatement childCopy = (IKrlStatement)child.Clone();
				// Children are deep-cloned, so editing the clone leaves the original's statements
				// untouched.
				repeatStatement.Add(childCopy);
			}

			// Clone the until element
			repeatStatement.UntilElement = CloneProperty(repeatStatement, x => x.UntilElement);

			//Return the clone
			return repeatStatement;
		}
		/// <inheritdoc />
		public IKrlNode EndElement => UntilElement;

		/// <inheritdoc />
		public int EndLine => Until?.Line ?? -1;

		/// <inheritdoc />
		public IKrlNode StartElement => this;

		/// <inheritdoc />
		public int StartLine => this.Line;

		#endregion
	}
}
