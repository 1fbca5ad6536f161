namespace BelneVel.Krl2.ObjectModel
{
	using System;
	using System.Text;
	using Contracts;
	using Annotations;

	/// <summary>
	/// Represents an ';ENDFOLD' KRL Directive.
	/// </summary>
	internal class SplEntryFoldEnd : SplineEntry, IKrlEndFold, IInternalEndFold
	{
        /// <summary>
		/// Sets the opening fold element.
		/// </summary>
		/// <param name="fold">The element opening this fold element.</param>
		public void SetFold(IKrlFold fold)
		{
			Fold = fold;
		}

		/// <summary>
		/// Gets the opening FOLD element associated with this instance.
		/// </summary>
		/// <value>The opening fold element or null if no fold element is available.</value>
		public IKrlFold Fold { get; private set; }

		#region Implementation of IKrlEndFold

		/// <summary>
		/// Gets the KRL code of this instance.
		/// </summary>
		/// <param name="context">The context of the generation.</param>
		/// <returns>The generated KRL code as string.</returns>
		public override string ToKrl(IFormatterContext context)
		{
			StringBuilder sb = new StringBuilder(context.GetIndentation());

			sb.Append(";ENDFOLD");
			// Mirrors the fold writer: with label "x" the line is ";ENDFOLD x", and without a
			// label it is just ";ENDFOLD".
			if (!String.IsNullOrEmpty(Value))
			{
				sb.Append(" ");
				sb.Append(Value);
			}

			return sb.ToString();
		}

		#endregion

        #region Implementation of ICloneable

		/// <summary>
		/// The link to the opening fold is not copied; the clone has Fold null until SetFold pairs
		/// it again.
		/// </summary>
		public override object Clone()
		{
			SplEntryFoldEnd sef = new SplEntryFoldEnd
			{
				Line = Line,
				Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn,
				Comment = Comment
			};

			sef.CommentElement = CloneProperty(sef, x => x.CommentElement);

			return sef;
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
            visitor.VisitEndFold(this);
        }

		/// <summary>
		/// The closing label shares storage with Comment, just like the fold label.
		/// </summary>
		public string Value { get => Comment; set => Comment = value; }
	}
}
