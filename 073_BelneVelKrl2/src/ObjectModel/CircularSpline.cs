/*
 * Models a circular spline segment and writes it as an SCIRC statement. The statement holds the
 * auxiliary point, the end point, an optional circular angle, then an optional WITH clause with
 * assignments and the external-axis ignore mask, and finally a blending keyword. The auxiliary
 * point is listed before the end point.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Serialization;

namespace BelneVel.Krl2.ObjectModel
{
    internal class CircularSpline : SplineSegment, IKrlCircularSplineStatement
    {
        public IKrlAddition Angel { get; set; }

        public IKrlGeometricExpression HelpPoint { get; set; }

        /// <summary>
        /// Null points are skipped, so the sequence holds zero, one or two entries.
        /// </summary>
        public override IEnumerable<IKrlGeometricExpression> GetPoints()
        {
            if (HelpPoint != null)
            {
                yield return HelpPoint;
            }

            if (Point != null)
            {
                yield return Point;
            }
        }

        /// <summary>
        /// HelpPoint is yielded ahead of whatever the base class lists, when it is set.
        /// </summary>
        public override IEnumerable<IKrlNode> GetElements()
        {
            if (HelpPoint != null)
            {
                yield return HelpPoint;
            }

            foreach (var element in base.GetElements())
            {
                yield return element;
            }
        }

        public override string ToKrl(System.Version version, IndentationManager indentationManager)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append("SCIRC");
            stringBuilder.Append(" ");
            stringBuilder.Append(HelpPoint.ToKrl(version, indentationManager));
            stringBuilder.Append(", ");
            stringBuilder.Append(Point.ToKrl(version, indentationManager));

            if (Angel != null)
            {
                stringBuilder.Append(", CA ");
                stringBuilder.Append(Angel.ToKrl(version, indentationManager));
            }

            // Records whether WITH has already been written, so the ignore mask gets either its
            // own WITH or a separator after the assignments.
            bool withWritten = false;

            if (Assignments.Count > 0)
            {
                stringBuilder.Append(" WITH ");
                withWritten = true;

                bool isFirst = true;
                foreach (var assignment in Assignments)
                {
                    if (isFirst)
                    {
                        isFirst = false;
                    }
                    else
                    {
                        stringBuilder.Append(", ");
                    }

                    stringBuilder.Append(assignment.ToKrl(version, indentationManager));
                }
            }

            if (IgnoreE1 || IgnoreE2 || IgnoreE3 || IgnoreE4 || IgnoreE5 || IgnoreE6)
            {
                if (!withWritten)
                {
                    stringBuilder.Append(" WITH");
                }
                else
                {
                    // For example, one assignment plus IgnoreE1 gives " WITH <assignment> ,
                    // $EX_AX_IGNORE=...", while with no assignments the text is " WITH
                    // $EX_AX_IGNORE=...".
                    stringBuilder.Append(" ,");
                }

                stringBuilder.Append(" $EX_AX_IGNORE=");

                // Bits run from E6 down to E1, so with IgnoreE1 and IgnoreE3 set the mask is
                // 'B000101'.
                stringBuilder.Append("'B");
                stringBuilder.Append(IgnoreE6 ? "1" : "0");
                stringBuilder.Append(IgnoreE5 ? "1" : "0");
                stringBuilder.Append(IgnoreE4 ? "1" : "0");
                stringBuilder.Append(IgnoreE3 ? "1" : "0");
                stringBuilder.Append(IgnoreE2 ? "1" : "0");
                stringBuilder.Append(IgnoreE1 ? "1" : "0");
                stringBuilder.Append("'");
            }

            // The blend enum's member name is written verbatim after a space; None writes nothing.
            if (BlendingParameter != SyntaxModel.BlendType.None)
            {
                stringBuilder.Append(" ");
                stringBuilder.Append(BlendingParameter.ToString());
            }

            return stringBuilder.ToString();
        }
    }
}
