namespace BelneVel.Krl2.ObjectModel
{
	using System;
	using Annotations;
	using Contracts;

	/// <summary>
	/// Steuert einen Roboter auf ein Rastpunktziel hin
	/// </summary>
	internal class SLinRel : RelativeSpline, IKrlSLinRelStatement
	{
		protected override string GetSplineType()
		{
			return "SLIN_REL";
		}

        /// <summary>
        /// Accepts the given <see cref="IStatementVisitor" />.
        /// </summary>
        /// <param name="visitor">The <see cref="IStatementVisitor" /> to use.</param>
        /// <exception cref="ArgumentNullException"><paramref name="visitor" /> is <see langword="null" />.</exception>
        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
			if (visitor == null) { throw new ArgumentNullException(nameof(visitor));}
			visitor.VisitSLinRel(this);
        }

		/// <summary>
		/// Deep copy that also keeps RelativeDirection, which SLin lacks because it is always None
		/// there.
		/// </summary>
		public override object Clone()
		{
			SLinRel slinRel = new SLinRel
			{
				Line = Line,
				Column = Column,
                EndColumn = EndColumn,
                ParsedToLine = ParsedToLine,
				Comment = Comment,
				BlendingParameter = BlendingParameter,
				RelativeDirection = RelativeDirection
			};

			slinRel.Point = CloneProperty(slinRel, c => c.Point);
			slinRel.NoPointOperator = CloneProperty(slinRel, c => c.NoPointOperator);

			foreach(IKrlAssignment arg in Assignments)
			{
				// The cast to Assignment assumes every entry is that concrete type; any other
				// IKrlAssignment makes the clone throw InvalidCastException.
				Assignment argClone = (Assignment)arg.Clone();
				// The parent is set explicitly so the cloned assignment points at the copy, not at
				// this statement.
				argClone.Parent = slinRel;
				slinRel.Assignments.Add(argClone);
			}

			slinRel.CommentElement = CloneProperty(slinRel, c => c.CommentElement);

			return slinRel;
		}
	}
}
