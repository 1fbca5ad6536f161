/*
 * Supplies the circular parts of a relative spline to RelativeSpline.ToKrl, which puts together
 * the whole line: the SCIRC_REL keyword, the help point and end point text, and an optional CA
 * angle. The base class appends the WITH assignments, blending and the #TOOL or #BASE suffix.
 * GetPoints lists the geometry for other code, and Clone copies every part, including the relative
 * direction.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
	/// <summary>
	///     SCIRC_REL{HP, P: e} <br />
	///     Relative circular spline
	/// </summary>
	internal class SCircRel : RelativeSpline, IKrlSCircRelStatement
	{
		/// <inheritdoc />
		public IKrlAddition Angle { get; set; }

		/// <inheritdoc />
		public IKrlGeometricExpression HelpPoint { get; set; }

		/// <inheritdoc />
		public override IEnumerable<IKrlGeometricExpression> GetPoints()
		{
			// Help point first, then end point, the same order the text overload writes them; a
			// missing point is skipped, so the sequence holds zero to two items.
			if (HelpPoint != null) {
				yield return HelpPoint;
			}

			if (Point != null) {
				yield return Point;
			}
		}

		/// <inheritdoc />
		protected override string GetAngle(IFormatterContext context)
		{
			// Null when no angle is set, which the base ToKrl takes as the signal to leave out ",
			// CA"; an angle rendering as 90 gives ", CA 90".
			return Angle?.ToKrl(context);
		}

		/// <inheritdoc />
		protected override string GetPoints(IFormatterContext context)
		{
			// Called by the base only when NoPointSpecified is false; both points are dereferenced
			// directly, so both must be set here.
			return HelpPoint.ToKrl(context) + ", " + Point.ToKrl(context);
		}

		/// <inheritdoc />
		protected override string GetSplineType()
		{
			return "SCIRC_REL";
		}

		#region Methods

		/// <inheritdoc />
		public override void AcceptVisitor([NotNull]IStatementVisitor visitor)
		{
			if (visitor == null) {
				throw new System.ArgumentNullException(nameof(visitor));
			}

			visitor.VisitSCircRel(this);
		}

		/// <inheritdoc />
		public override object Clone()
		{
			// Create the new statement
			SCircRel relativeCircStatement = new SCircRel {
				Line = Line,
				Column = Column,
				EndColumn = EndColumn,
				ParsedToLine = ParsedToLine,
				Comment = Comment,
				BlendingParameter = BlendingParameter,
				RelativeDirection = RelativeDirection
			};
			// RelativeDirection is already copied in the initializer, so the clone keeps its #TOOL
			// or #BASE suffix.
			relativeCircStatement.Point = CloneProperty(relativeCircStatement, x => x.Point);
			relativeCircStatement.HelpPoint = CloneProperty(relativeCircStatement, x => x.HelpPoint);
			relativeCircStatement.Angle = CloneProperty(relativeCircStatement, x => x.Angle);
			relativeCircStatement.NoPointOperator = CloneProperty(relativeCircStatement, x => x.NoPointOperator);
			foreach (IKrlAssignment assignment in this.Assignments) {
				// Each assignment is cloned and re-parented to the new statement through the
				// concrete Assignment type; an entry of any other type makes the cast throw.
				Assignment assignmentCopy = (Assignment)assignment.Clone();
				assignmentCopy.Parent = relativeCircStatement;
				relativeCircStatement.Assignments.Add(assignmentCopy);
			}
			relativeCircStatement.CommentElement = CloneProperty(relativeCircStatement, x => x.CommentElement);
			//Return the clone
			return relativeCircStatement;
		}

		#endregion
	}
}
