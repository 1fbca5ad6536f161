using System.Linq;
using System.Text;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
	/// <summary>
	///     Base class for relative SCIRC_REL and SLIN_REL statements
	/// </summary>
	internal abstract class RelativeSpline : SplineSegment, IKrlRelativeSplineStatement, IKrlMovementStatement
	{
		/// <inheritdoc/>
		public override bool IsRelative => true;

		/// <inheritdoc />
		public override string ToKrl(IFormatterContext context)
		{
			// Output order is fixed: type, points or "!", CA angle, WITH assignments, blending,
			// then #TOOL or #BASE, with the comment last.
			StringBuilder sb = new StringBuilder(context.GetIndentation());
			sb.Append(GetSplineType());
			sb.Append(" ");
			sb.Append(
				NoPointSpecified ? "!" : GetPoints(context));
			string angle = GetAngle(context);
			if (angle != null) {
				sb.Append(", CA ");
				sb.Append(angle);
			}
			if (Assignments.Any()) {
				sb.Append(" WITH ");
				string assignments = this.ToCommaSeparated(Assignments, a => a.ToKrl());
				sb.Append(assignments);
			}
			if (BlendingParameter != BlendingParameters.Undefined) {
				sb.Append(" ");
				sb.Append(System.Enum.GetName(typeof(BlendingParameters), BlendingParameter).ToUpperInvariant());
			}
			// One space is written before either direction keyword; None writes neither the space
			// nor a keyword.
			if (RelativeDirection != RelativeType.None) {
				sb.Append(" ");
			}
			if (RelativeDirection == RelativeType.Tool) {
				sb.Append("#TOOL");
			}
			if (RelativeDirection == RelativeType.Base) {
				sb.Append("#BASE");
			}

			AppendComment(sb, this);

			return sb.ToString();
		}

		/// <inheritdoc/>
		public RelativeType RelativeDirection { get; set; }

		/// <summary>
		///     Returns the Angle for CA
		/// </summary>
		protected virtual string GetAngle(IFormatterContext context)
		{
			// Null means no CA clause; only subclasses that carry an angle override this.
			return null;
		}

		/// <summary>
		///     Returns the string representation for the points
		/// </summary>
		protected virtual string GetPoints(IFormatterContext context)
		{
			// Single-point splines write just Point; circular subclasses override this to add the
			// help point.
			return Point.ToKrl(context);
		}

		/// <summary>
		///     Returns the KRL type of the spline as string
		/// </summary>
		protected abstract string GetSplineType();
	}
}
