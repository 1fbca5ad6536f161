/*
 * Models a SPLINE ... ENDSPLINE block and writes it as text. The output is a header line with
 * optional WITH assignments and a comment, then one line per entry, then ENDSPLINE with an
 * optional blending parameter. Each entry produces its own text, and the block adds the
 * indentation before it and the line break after it. GetStatements exposes those entries that are
 * statements.
 */
namespace BelneVel.Krl
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using Serialization;
    using BelneVel.Krl.Interfaces;

    /// <summary>
    /// Represents the code part beetween Spline and EndSpline.
    /// The Spline cannot be nested.
    /// </summary>
    public class Spline : InstructionMove, IAssignmentHolder, IStatementHolder
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Spline()
        {
            // Both lists start empty, so ToKrl can read Count and enumerate them without null
            // checks.
            Entries = new List<SplineEntry>();
            Assignments = new List<Assignment>();
        }

        public List<Assignment> Assignments { get; set; }
        public List<SplineEntry> Entries { get; set; }
        public BlendingParameters BlendingParameter { get; set; }
        public EndSpline EndSpline { get; set; }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            sb.Append("SPLINE");
            // Assignments are joined with ", ": two assignments a and b give the header SPLINE
            // WITH a, b.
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

            // The comment is placed before the line break, so it stays on the SPLINE header line.
            AppendCommentIfExisting(sb);
            sb.AppendLine();

            foreach (SplineEntry entry in Entries)
            {
                // Every entry, including comment and fold markers, gets the counter's current
                // indentation and a line of its own.
                sb.Append(indentationCounter.GetIndentation());
                sb.Append(entry.ToKrl(version, indentationCounter));
                sb.AppendLine();
            }

            sb.Append("ENDSPLINE");
            if (this.BlendingParameter != BlendingParameters.None)
            {
                sb.Append(" ");
                sb.Append(this.BlendingParameter.ToString());
            }

            return sb.ToString();
        }

        public IEnumerable<Statement> GetStatements()
        {
            // OfType keeps only the entries that derive from Statement and drops the others.
            return Entries.OfType<Statement>();
        }
    }
}
