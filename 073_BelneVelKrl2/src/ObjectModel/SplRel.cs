namespace BelneVel.Krl2.ObjectModel
{
	using System;
	using Contracts;
	using Annotations;

	/// <summary>
	/// Steuert einen Roboter auf ein Spline-Punktziel im aktuellen WZ relativ hin
	/// </summary>
	internal class SplRel : RelativeSpline, IKrlSplRelStatement
	{

		#region IKrlSPLRelStatement Member

		protected override string GetSplineType()
		{
			return "SPL_REL";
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
			visitor.VisitSplRel(this);
        }

        /// <summary>
        /// Deep copy that keeps RelativeDirection and sets each cloned assignment's parent to the
        /// copy.
        /// </summary>
        public override object Clone()
		{
			SplRel splRel = new SplRel
			{
				Line = Line,
				Column = Column,
                EndColumn = EndColumn,
                ParsedToLine = ParsedToLine,
				Comment = Comment,
				BlendingParameter = BlendingParameter,
				RelativeDirection = RelativeDirection
			};

			splRel.Point = CloneProperty(splRel, c => c.Point);
			splRel.NoPointOperator = CloneProperty(splRel, c => c.NoPointOperator);

			foreach(IKrlAssignment arg in Assignments)
			{
				Assignment argClone = (Assignment)arg.Clone();
				argClone.Parent = splRel;
				splRel.Assignments.Add(argClone);
			}

			splRel.CommentElement = CloneProperty(splRel, c => c.CommentElement);

			return splRel;
		}
	}
}
