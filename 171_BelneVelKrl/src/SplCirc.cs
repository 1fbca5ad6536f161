/*
 * Models a circular spline segment and writes it as an SCIRC command. The parts appear in a fixed
 * order: help point, target point, an optional CA angle, WITH assignments, an $EX_AX_IGNORE bit
 * mask for ignored external axes, and an optional blending parameter. The whole text is built in
 * one pass on a StringBuilder. Unlike the shared SplineSegment helper, this method appends no
 * trailing comment.
 */
namespace BelneVel.Krl
{
    using System;
    using System.Text;

    using Serialization;

    public class SplCirc : SplineSegment
    {
        /// <summary>
        /// An expression indicating the angle to move
        /// </summary>
        public ExpressionArithmetic Angel { get; set; }

        /// <summary>
        /// Helppoint in the circle.
        /// </summary>
        public ExpressionGeometric HelpPoint { get; set; }

        /// <summary>
        /// Returns the string representation of this element
        /// without an indentation level.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            sb.Append("SCIRC");
            sb.Append(" ");
            // HelpPoint is written before Point, so the text reads SCIRC help, target. Both
            // HelpPoint and Point must be non-null, or the call throws.
            sb.Append(this.HelpPoint.ToKrl(version, indentationCounter));
            sb.Append(", ");
            sb.Append(Point.ToKrl(version, indentationCounter));
            if (Angel != null)
            {
                sb.Append(", ");
                sb.Append("CA ");
                sb.Append(Angel.ToKrl(version, indentationCounter));
            }

            // Records whether a WITH keyword has already been written, so that the axis mask below
            // joins the existing list instead of opening a second WITH.
            bool assignments = false;
            if (Assignments.Count > 0)
            {
                sb.Append(" WITH ");
                assignments = true;
                bool firstRun = true;
                foreach (Assignment assignment in Assignments)
                {
                    if (firstRun)
                        firstRun = false;
                    else
                        sb.Append(", ");

                    sb.Append(assignment.ToKrl(version, indentationCounter));
                }
            }

            // The mask is written only if at least one axis is ignored. E6 is the leftmost bit and
            // E1 the rightmost: with IgnoreE1 and IgnoreE3 true, the output is
            // $EX_AX_IGNORE='B000101'.
            if (IgnoreE1 || IgnoreE2 || IgnoreE3 || IgnoreE4 || IgnoreE5 || IgnoreE6)
            {
                if (!assignments)
                    sb.Append(" WITH");
                else
                    sb.Append(" ,");

                sb.Append(" $EX_AX_IGNORE=");
                sb.Append("'B");
                sb.Append(IgnoreE6 ? "1" : "0");
                sb.Append(IgnoreE5 ? "1" : "0");
                sb.Append(IgnoreE4 ? "1" : "0");
                sb.Append(IgnoreE3 ? "1" : "0");
                sb.Append(IgnoreE2 ? "1" : "0");
                sb.Append(IgnoreE1 ? "1" : "0");
                sb.Append("'");
            }

            // The blending parameter is written by its enum name, after one space.
            if (BlendingParameter != BlendingParameters.None)
            {
                sb.Append(" ");
                sb.Append(BlendingParameter.ToString());
            }
            return sb.ToString();
        }
    }
}
