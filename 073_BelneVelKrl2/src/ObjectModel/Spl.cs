namespace BelneVel.Krl2.ObjectModel
{
	using System;
	using Contracts;
	using Annotations;

	/// <summary>
	/// Steuert einen Roboter auf ein Spline-Punktziel hin
	/// </summary>
	internal class Spl : SplineSegment, IKrlSplStatement
	{
        #region Overrides of Statement

		public override string ToKrl(IFormatterContext context)
		{
			return ToKrl("SPL", context);
		}

        /// <summary>
        /// Accepts the given <see cref="IStatementVisitor" />.
        /// </summary>
        /// <param name="visitor">The <see cref="IStatementVisitor" /> to use.</param>
        /// <exception cref="ArgumentNullException"><paramref name="visitor" /> is <see langword="null" />.</exception>
        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
			if (visitor == null) { throw new ArgumentNullException(nameof(visitor));}
            visitor.VisitSpl(this);
        }

        #endregion

        #region Implementation of ICloneable

		/// <summary>
		/// Deep copy that also carries the six IgnoreE flags, so the copy writes the same
		/// $EX_AX_IGNORE mask.
		/// </summary>
		public override object Clone()
		{
			Spl s = new Spl
			{
				Line = Line,
				Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn,
				Comment = Comment,
				BlendingParameter = BlendingParameter,
                IgnoreE1 = IgnoreE1,
                IgnoreE2 = IgnoreE2,
                IgnoreE3 = IgnoreE3,
                IgnoreE4 = IgnoreE4,
                IgnoreE5 = IgnoreE5,
                IgnoreE6 = IgnoreE6,
			};

			s.Point = CloneProperty(s, c => c.Point);
			s.CommentElement = CloneProperty(s, c => c.CommentElement);
			s.NoPointOperator = CloneProperty(s, x => x.NoPointOperator);

			foreach (IKrlAssignment arg in Assignments)
			{
				// The cast to Assignment throws InvalidCastException if an assignment is some
				// other IKrlAssignment type.
				Assignment argClone = (Assignment)arg.Clone();
				s.Assignments.Add(argClone);
			}

			return s;
		}

		#endregion

		#region Implementation of IKrlSPLStatement

		/// <summary>
		/// Gets the type of the spline element.
		/// </summary>
		/// <value>The type of the curve element.</value>
		public RelativeType RelativeDirection => RelativeType.None;

		#endregion
	}
}
