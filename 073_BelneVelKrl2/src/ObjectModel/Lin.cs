/*
 * Represents a LIN or LIN_REL statement and turns it back into KRL. The output is the indentation,
 * the keyword, the target point or '!', up to two blending keywords, an optional #TOOL or #BASE
 * suffix, then any trailing comment. Clone deep-copies the child nodes, and GetElements exposes
 * the point.
 */
using System.Collections.Generic;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Serialization;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     Represents a linear movement to a position.
    /// </summary>
    /// <remarks>
    ///     Example:
    ///     LIN XP3
    /// </remarks>
    internal class Lin : MovementBase, IKrlLinStatement
    {
        /// <inheritdoc />
        public override string ToKrl(IFormatterContext context)
        {
            var krl = new StringBuilder();
            krl.Append(context.GetIndentation());
            krl.Append(IsRelative ? "LIN_REL " : "LIN ");

            AppendPointExpression(krl);

            AppendCommentIfExisting(krl);
            return krl.ToString();
        }

        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null)
            {
                throw new System.ArgumentNullException(nameof(visitor));
            }

            // Double dispatch: the visitor handles the node through its Lin-specific method.
            visitor.VisitLin(this);
        }

        /// <inheritdoc />
        public override object Clone()
        {
            var clone = new Lin
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn,
                Comment = Comment,
                BlendingParameterFirst = BlendingParameterFirst,
                BlendingParameterSecond = BlendingParameterSecond,
                RelativeDirection = RelativeDirection,
            };

            // Child nodes are cloned rather than shared, and CloneProperty reparents each copy to
            // the new statement.
            clone.CommentElement = CloneProperty(clone, x => x.CommentElement);
            clone.NoPointOperator = CloneProperty(clone, x => x.NoPointOperator);
            clone.Point = CloneProperty(clone, x => x.Point);

            return clone;
        }

        public override IEnumerable<IKrlNode> GetElements()
        {
            yield return Point;
        }

        private void AppendPointExpression(StringBuilder sb)
        {
            // When no point is given, the statement is written with '!' in place of the point,
            // e.g. "LIN !".
            sb.Append(NoPointSpecified ? "!" : Point.ToKrl());

            if (BlendingParameterFirst != 0)
            {
                // Blending keywords are the enum member names in upper case; the second is only
                // written when the first is set.
                sb.AppendFormat(" {0}", System.Enum.GetName(typeof(BlendingParameters), BlendingParameterFirst).ToUpperInvariant());

                if (BlendingParameterSecond != 0)
                {
                    sb.AppendFormat(" {0}", System.Enum.GetName(typeof(BlendingParameters), BlendingParameterSecond).ToUpperInvariant());
                }
            }

            // The separating space is added once for any direction other than None, so LIN_REL
            // with a Tool direction ends in " #TOOL".
            if (RelativeDirection != RelativeType.None)
            {
                sb.Append(" ");
            }

            if (RelativeDirection == RelativeType.Tool)
            {
                sb.Append("#TOOL");
            }

            if (RelativeDirection == RelativeType.Base)
            {
                sb.Append("#BASE");
            }
        }
    }
}
