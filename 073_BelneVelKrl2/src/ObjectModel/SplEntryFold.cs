namespace BelneVel.Krl2.ObjectModel
{
	using System;
	using System.Text;
	using Contracts;
	using Annotations;

	/// <summary>
	/// Represents a ';FOLD' KRL Directive.
	/// </summary>
	internal class SplEntryFold : SplineEntry, IKrlFold, IInternalFold
	{
        /// <summary>
		/// Sets the closing fold element.
		/// </summary>
		/// <param name="endFold">The element closing this fold element.</param>
		public void SetEndFold(IKrlEndFold endFold)
		{
			EndFold = endFold;
		}

		/// <summary>
		/// Gets the ENDFOLD element associated with this instance.
		/// </summary>
		/// <value>The end fold element or null if no end fold element is available.</value>
		public IKrlEndFold EndFold { get; private set; }

		#region Implementation of IKrlFold

		/// <summary>
		/// The fold label is stored in Comment, so setting Value and setting Comment change the
		/// same text.
		/// </summary>
		public string Value { get => Comment; set => Comment = value; }

		#endregion

		#region Implementation of IKrlNode

		public override string ToKrl(IFormatterContext context)
		{
			StringBuilder sb = new StringBuilder(context.GetIndentation());

			sb.Append(";FOLD");
            // The space goes in only when a label exists, so an unlabeled fold is written as plain
            // ";FOLD".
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
		/// The link to the closing ENDFOLD is not copied; the clone starts with EndFold null until
		/// SetEndFold is called again.
		/// </summary>
		public override object Clone()
		{
			SplEntryFold sef = new SplEntryFold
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
            visitor.VisitFold(this);
        }
    }
}
