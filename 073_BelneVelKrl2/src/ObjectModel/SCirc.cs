using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
	/// <summary>
	///     SCIRC(G HP P ; e) <br />
	///     Circular spline axial and relative movement B or D
	/// </summary>
	internal class SCirc : SplineSegment, IKrlSCircStatement
	{
		/// <inheritdoc />
		public RelativeType RelativeDirection => RelativeType.None;

		/// <inheritdoc />
		public IKrlAddition Angle { get; set; }

		/// <inheritdoc />
		public IKrlGeometricExpression HelpPoint { get; set; }

		/// <inheritdoc />
		public override IEnumerable<IKrlGeometricExpression> GetPoints()
		{
			// Yields the help point before the end point, the same order they are written in;
			// missing points are skipped.
			if (HelpPoint != null) {
				yield return HelpPoint;
			}

			if (Point != null) {
				yield return Point;
			}
		}

		#region Methods

		/// <inheritdoc />
		public override string ToKrl(IFormatterContext context)
		{
			StringBuilder sb = new StringBuilder(context.GetIndentation());
			sb.Append("SCIRC");
			sb.Append(" ");
			AppendPointExpressions(context, sb);
			this.AppendCommentIfExisting(sb);
			return sb.ToString();
		}

		[SuppressMessage("ReSharper", "UseIndexFromEndExpression")]
		private void AppendPointExpressions(IFormatterContext context, StringBuilder sb)
		{
			// "!" stands in for both points; otherwise HelpPoint and Point are both dereferenced
			// and must be set.
			if (NoPointSpecified) {
				sb.Append("!");
			} else {
				sb.Append(HelpPoint.ToKrl(context));
				sb.Append(", ");
				sb.Append(Point.ToKrl(context));
			}
			if (Angle != null) {
				sb.Append(", CA ");
				sb.Append(Angle.ToKrl(context));
			}

			// Assignments and ignored-axis flags must follow the CA angle and precede the blending
			// keyword.
			AppendAssignments(sb);

			if (BlendingParameter != BlendingParameters.Undefined) {
				sb.Append(" ");
				sb.Append(System.Enum.GetName(typeof(BlendingParameters), BlendingParameter).ToUpperInvariant());
			}
		}

		/// <inheritdoc />
		public override object Clone()
		{
			// Create the new statement
			SCirc circStatement = new SCirc {
				Line = Line,
				Column = Column,
				ParsedToLine = ParsedToLine,
				EndColumn = EndColumn,
				Comment = Comment,
				BlendingParameter = BlendingParameter
			};
			circStatement.HelpPoint = CloneProperty(circStatement, x => x.HelpPoint);
			circStatement.Point = CloneProperty(circStatement, x => x.Point);
			circStatement.Angle = CloneProperty(circStatement, x => x.Angle);
			// The no-point operator is cloned as well, so a clone of a "!" statement still writes
			// "!".
			circStatement.NoPointOperator = CloneProperty(circStatement, x => x.NoPointOperator);
			foreach (IKrlAssignment assignment in this.Assignments) {
				IKrlAssignment assignmentCopy = (IKrlAssignment)assignment.Clone();
				circStatement.Assignments.Add(assignmentCopy);
			}
			circStatement.CommentElement = CloneProperty(circStatement, x => x.CommentElement);
			//Return the clone
			return circStatement;
		}

		/// <inheritdoc />
		public override void AcceptVisitor([NotNull]IStatementVisitor visitor)
		{
			if (visitor == null) {
				throw new System.ArgumentNullException(nameof(visitor));
			}

			visitor.VisitSCirc(this);
		}

		#endregion
		/// <inheritdoc />
		public override IEnumerable<IKrlNode> GetElements()
		{
			// The help point comes before the base elements, keeping source order.
			if (HelpPoint != null) {
				yield return HelpPoint;
			}

			foreach (IKrlNode element in base.GetElements()) {
				yield return element;
			}
		}

		/// <summary>
		/// This function appends the assignments and ignored external axes with the given StringBuilder
		/// </summary>
		/// <param name="sb">stringbuilder to append assignments and statements too</param>
		private void AppendAssignments(StringBuilder sb)
		{
			bool withAdded = false;
			if (Assignments.Count > 0) {
				sb.Append(" WITH ");
				withAdded = true;
				bool first = true;
				foreach (IKrlAssignment assignment in Assignments) {
					if (!first) {
						sb.Append(", ");
					} else {
						first = false;
					}
					sb.Append(assignment.ToKrl());
				}
			}
			// Passes whether WITH was written so the axis clause reuses it instead of writing a
			// second WITH.
			AppendIgnoredExternalAxes(sb, withAdded);
		}

		/// <summary>
		/// This function appends ignored external axes to the given stirngbuilder
		/// </summary>
		/// <param name="sb">stringbuilder to append the ignored external axes</param>
		/// <param name="withAdded">flag wether the "WITH" keyword has been already added to the sb</param>
		private void AppendIgnoredExternalAxes(StringBuilder sb, bool withAdded)
		{
			
			// The clause appears only when at least one axis is ignored.
			if (IgnoreE1 || IgnoreE2 || IgnoreE3 || IgnoreE4 || IgnoreE5 || IgnoreE6) {
				if (!withAdded) {
					sb.Append(" WITH");
				} else {
					// Joins the axis setting to an existing WITH list; the text is " ," with the
					// space before the comma.
					sb.Append(" ,");
				}
				sb.Append(" $EX_AX_IGNORE=");
				sb.Append("'B");
				// Bits run from E6 down to E1, so E1 is the rightmost digit; ignoring only E1 and
				// E3 gives 'B000101'.
				sb.Append(AppendValue(IgnoreE6));
				sb.Append(AppendValue(IgnoreE5));
				sb.Append(AppendValue(IgnoreE4));
				sb.Append(AppendValue(IgnoreE3));
				sb.Append(AppendValue(IgnoreE2));
				sb.Append(AppendValue(IgnoreE1));
				sb.Append("'");
			}            
		}


		string AppendValue(bool value)
		{
			if (!value) {
				return "0";
			}
			return "1";
		}
	}
}
