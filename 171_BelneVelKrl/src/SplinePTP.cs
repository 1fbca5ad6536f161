/*
 * Models a PTP_SPLINE ... ENDSPLINE block and writes it with the same layout as Spline. The output
 * is a header with an optional WITH list and a comment, then one indented line per entry, then
 * ENDSPLINE with an optional blending parameter. Unlike Spline, it holds no EndSpline reference
 * and offers no GetStatements.
 */
namespace BelneVel.Krl
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using Serialization;

    using Interfaces;

    /// <summary>
    /// Represents the code part between PTP_SPLINE and ENDSPLINE.
    /// </summary>
    public class SplinePtp : InstructionMove, IAssignmentHolder
    {
        public SplinePtp()
        {
            // The lists start empty, so ToKrl can count and iterate them directly.
            Entries = new List<SplineEntry>();
            Assignments = new List<Assignment>();
        }

        public List<Assignment> Assignments { get; set; }
        public BlendingParameters BlendingParameter { get; set; }
        public List<SplineEntry> Entries { get; set; }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            sb.Append("PTP_SPLINE");
            // With no assignments the header is just PTP_SPLINE; otherwise the assignments are
            // separated by ", ".
            if (Assignments.Count > 0)
            {
                sb.Append(" WITH ");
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

            AppendCommentIfExisting(sb);
            sb.AppendLine();

            foreach (SplineEntry entry in Entries)
            {
                sb.Append(indentationCounter.GetIndentation());
                sb.Append(entry.ToKrl(version, indentationCounter));
                sb.AppendLine();
            }

            // The block closes with plain ENDSPLINE, and the blending parameter follows on the
            // same line.
            sb.Append("ENDSPLINE");
            if (BlendingParameter != BlendingParameters.None)
            {
                sb.Append(" ");
                sb.Append(BlendingParameter.ToString());
            }

            return sb.ToString();
        }
    }
}
