namespace BelneVel.Krl2.ObjectModel
{
	using System;
	using Contracts;
	using Annotations;

	/// <summary>
	/// Steuert einen Roboter auf ein Rastpunktziel hin
	/// </summary>
	internal class SLin : SplineSegment, IKrlSLinStatement
	{
		/// <summary>
		/// Produces a deep copy: position data, comment text and blending are copied by value,
		/// while the point, the no-point operator, the comment element and every assignment are
		/// cloned into new objects owned by the copy.
		/// </summary>
		public override object Clone()
		{
			SLin csl = new SLin
			{
				Line = Line,
				Column = Column,
                EndColumn = EndColumn,
                ParsedToLine = ParsedToLine,
				Comment = Comment,
				BlendingParameter = BlendingParameter
			};

			// CloneProperty receives the new instance so the cloned child can be attached to the
			// copy rather than to this segment.
			csl.Point = CloneProperty(csl, c => c.Point);
			csl.NoPointOperator = CloneProperty(csl, c => c.NoPointOperator);
			csl.CommentElement = CloneProperty(csl, c => c.CommentElement);

			// Each assignment is cloned, so editing an assignment on the copy leaves the original
			// untouched.
			foreach(IKrlAssignment arg in Assignments)
			{
				IKrlAssignment argClone = (IKrlAssignment)arg.Clone();
				csl.Assignments.Add(argClone);
			}

			return csl;
		}
	    #region Implementation of IKrlStatement

		public override string ToKrl(IFormatterContext context)
		{
			// The keyword is passed to the shared segment writer, which adds point, WITH list,
			// ignored axes, blending and comment.
			return ToKrl("SLIN", context);
		}

        /// <summary>
        /// Accepts the given <see cref="IStatementVisitor"/>.
        /// </summary>
        /// <param name="visitor">The <see cref="IStatementVisitor"/> to use.</param>
        /// <exception cref="ArgumentNullException"><paramref name="visitor"/> is <see langword="null"/>.</exception>
		public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
			if (visitor == null) { throw new ArgumentNullException(nameof(visitor));}
            visitor.VisitSLin(this);
        }

		#endregion

		#region IKrlSLinStatement Member

		/// <summary>
		/// Gets the type of the spline element.
		/// </summary>
		/// <value>The type of the spline relative element.</value>
		public RelativeType RelativeDirection => RelativeType.None;

		#endregion
	}
}
