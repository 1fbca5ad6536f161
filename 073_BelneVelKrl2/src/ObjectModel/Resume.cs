using System;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
	/// <summary>
	///     RESUME <br />
	///     ...statement instructions... <br />
	///     RESUME
	/// </summary>
	internal class Resume : InstructionFlow, IKrlResume
	{
		#region Methods

		/// <inheritdoc />
		public override string ToKrl(IFormatterContext context)
		{
			//Produce the code
			string returnCode = context.GetIndentation() + "RESUME";

			// Add the comment if existing
			returnCode = this.AppendCommentIfExisting(returnCode);

			// Return the code
			return returnCode;
		}

		/// <inheritdoc />
		public override object Clone()
		{
			// Create the new statement
			Resume resumeStatement = new Resume {
				Line = Line,
				Column = Column,
				ParsedToLine = ParsedToLine,
				EndColumn = EndColumn,
				Comment = Comment
			};

			// Cloned against the new instance so the comment element belongs to the copy.
			resumeStatement.CommentElement = CloneProperty(resumeStatement, x => x.CommentElement);

			//Return the clone
			return resumeStatement;
		}

		/// <inheritdoc />
		public override void AcceptVisitor([NotNull]IStatementVisitor visitor)
		{
			if (visitor == null) {
				throw new ArgumentNullException(nameof(visitor));
			}

			visitor.VisitResume(this);
		}
		#endregion
	}
}
