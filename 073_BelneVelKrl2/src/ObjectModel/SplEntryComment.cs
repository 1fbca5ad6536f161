namespace BelneVel.Krl2.ObjectModel
{
	using System;
	using Contracts;
	using Annotations;

	/// <summary>
	/// Represents a comment within a spline, not specified by the KRL Grammar
	/// </summary>
	/// <remarks>Hack.</remarks>
	internal class SplEntryComment : SplineEntry, IKrlEmptyLine
	{
		#region Overrides of Statement

		/// <summary>
		/// Gets the KRL code of this instance.
		/// </summary>
		/// <param name="context">The context of the generation.</param>
		/// <returns>The generated KRL code as string.</returns>
		public override string ToKrl(IFormatterContext context)
		{
			// An empty or null comment yields an empty line; otherwise the text is written after a
			// leading semicolon, so "abc" becomes ";abc".
			if (!String.IsNullOrEmpty(Comment))
			{
				return ";" + Comment;
			}

			return String.Empty;
		}

		#endregion

        #region Implementation of ICloneable

		/// <summary>
		/// Copies the comment text and clones the comment element; there are no child statements to
		/// copy.
		/// </summary>
		public override object Clone()
		{
			SplEntryComment sec = new SplEntryComment
			{
				Line = Line,
				Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn,
				Comment = Comment
			};

			sec.CommentElement = CloneProperty(sec, x => x.CommentElement);

			return sec;
		}

		#endregion

        /// <summary>
        /// Accepts the given <see cref="IStatementVisitor" />.
        /// </summary>
        /// <param name="visitor">The <see cref="IStatementVisitor" /> to use.</param>
        /// <exception cref="ArgumentNullException"><paramref name="visitor" /> is <see langword="null" />.</exception>
        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
			if (visitor == null) { throw new ArgumentNullException(nameof(visitor));}
            // Visited as an empty line, so visitors treat a spline comment like any other blank or
            // comment line.
            visitor.VisitEmptyLine(this);
        }
    }
}
