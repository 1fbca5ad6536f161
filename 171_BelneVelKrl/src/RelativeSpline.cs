/*
 * Builds the KRL text of a relative spline segment as a template. Subclasses supply the keyword
 * through GetSplineType, and they may replace the point list and the circular-angle text. ToKrl
 * fixes the order of the parts: keyword, points, an optional CA angle, optional WITH assignments,
 * an optional blending parameter and an optional #TOOL or #BASE suffix. Unlike the
 * SplineSegment.ToKrl(string, ...) helper, this method writes no $EX_AX_IGNORE mask and appends no
 * trailing comment.
 */
using System;
using System.Linq;
using System.Text;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    /// <summary>
    /// Base class for relative spline segments.
    /// The motion can optionally refer to the tool or to the base frame,
    /// which is written as #TOOL or #BASE at the end of the command.
    /// </summary>
    public abstract class RelativeSpline : SplineSegment
    {
        /// <summary>
        /// Keyword written first, such as SLIN_REL, SPL_REL, SPTP_REL or SCIRC_REL in the
        /// subclasses.
        /// </summary>
        protected abstract string GetSplineType();

        public RelativeDirection RelativeDirection { get; set; }

        /// <summary>
        /// A null result leaves out the whole CA clause; SplCircRel overrides this to return its
        /// angle text.
        /// </summary>
        protected virtual string GetAngle(Version version, IndentationCounter indentationCounter)
        {
            return null;
        }

        /// <summary>
        /// By default this is the single target point; SplCircRel returns the help point and the
        /// target separated by a comma.
        /// </summary>
        protected virtual string GetPoints(Version version, IndentationCounter indentationCounter)
        {
            return Point.ToKrl(version, indentationCounter);
        }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            sb.Append(GetSplineType());
            sb.Append(" ");
            sb.Append(GetPoints(version, indentationCounter));

            var angle = GetAngle(version, indentationCounter);
            if (angle != null)
            {
                // The angle follows the last point after a comma, so a circular move reads like
                // SCIRC_REL h, p, CA 90.
                sb.Append(", ");
                sb.Append("CA ");
                sb.Append(angle);
            }

            if (Assignments.Any())
            {
                sb.Append(" WITH ");
                var d = ToCommaSeparated(Assignments, a => a.ToKrl(version, indentationCounter), true);
                sb.Append(d);
            }

            if (BlendingParameter != BlendingParameters.None)
            {
                sb.Append(" ");
                sb.Append(BlendingParameter.ToString());
            }

            // One space separates the suffix from the preceding text, so Tool gives " #TOOL", Base
            // gives " #BASE" and None adds nothing.
            if (RelativeDirection != RelativeDirection.None)
            {
                sb.Append(" ");
            }

            if (RelativeDirection == RelativeDirection.Tool)
            {
                sb.Append("#TOOL");
            }

            if (RelativeDirection == RelativeDirection.Base)
            {
                sb.Append("#BASE");
            }

            return sb.ToString();
        }

    }
}
