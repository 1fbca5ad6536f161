/*
 * Represents a point-to-point motion statement and renders it as KRL text: indentation, PTP or
 * PTP_REL, the target point or !, optional blending parameters and an optional #TOOL or #BASE
 * direction, then any comment. Its only child element is the point. Clone copies the flags and
 * clones the point, comment and no-point operator onto the copy.
 */
using BelneVel.Krl2.Contracts;
using System;
using System.Collections.Generic;
using System.Text;

namespace BelneVel.Krl2.ObjectModel
{
    internal class Ptp : MovementBase, IKrlPtpStatement
    {
        public override IEnumerable<IKrlNode> GetElements()
        {
            yield return Point;
        }

        public override string ToKrl(IFormatterContext context)
        {
            var builder = new StringBuilder();
            builder.Append(context.GetIndentation());
            builder.Append(this.IsRelative ? "PTP_REL " : "PTP ");

            AppendPointExpression(builder);
            AppendCommentIfExisting(builder);
            return builder.ToString();
        }

        /// <summary>
        /// A set NoPointSpecified takes precedence over Point and writes ! instead of the point
        /// expression.
        /// </summary>
        private void AppendPointExpression(StringBuilder sb)
        {
            if (this.NoPointSpecified)
            {
                sb.Append("!");
            }
            else
            { 
                sb.Append(Point.ToKrl());
            }

            // Enum names are upper-cased, and the second blending parameter is written only when
            // the first is set, so a second value alone never appears.
            if (this.BlendingParameterFirst != BlendingParameters.None)
            {
                sb.AppendFormat(" {0}", Enum.GetName(typeof(BlendingParameters), this.BlendingParameterFirst).ToUpperInvariant());
                if (this.BlendingParameterSecond != BlendingParameters.None)
                {
                    sb.AppendFormat(" {0}", Enum.GetName(typeof(BlendingParameters), this.BlendingParameterSecond).ToUpperInvariant());
                }
            }

            // The separating space is written once for either direction, then the matching
            // keyword; a relative move to a point rendered as P1 with Tool gives PTP_REL P1 #TOOL.
            if (this.RelativeDirection != RelativeType.None)
            {
                sb.Append(" ");
            }

            if (this.RelativeDirection == RelativeType.Tool)
            {
                sb.Append("#TOOL");
            }

            if (this.RelativeDirection == RelativeType.Base)
            {
                sb.Append("#BASE");
            }
        }

        public override void AcceptVisitor([Annotations.NotNull] IStatementVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            visitor.VisitPtp(this);
        }

        public override object Clone()
        {
            var result = new Ptp { 
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                EndColumn = this.EndColumn,
                Comment = this.Comment,
                BlendingParameterFirst = this.BlendingParameterFirst,
                BlendingParameterSecond = this.BlendingParameterSecond,
                IsRelative = this.IsRelative,
                RelativeDirection = this.RelativeDirection };

            result.Point = this.CloneProperty(result, (x) =>x.Point);

            result.CommentElement = this.CloneProperty(result, (x) =>x.CommentElement);


            result.NoPointOperator = this.CloneProperty(result, (x) => x.NoPointOperator);

            return result;
        }
    }
}
