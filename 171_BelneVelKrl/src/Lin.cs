/*
 * Writes a linear move: "LIN" or "LIN_REL", the point, up to two blending parameters, an optional
 * "#TOOL" or "#BASE", then any comment. The second blending parameter is written only when the
 * first is not None.
 */
using System;
using System.Linq;
using System.Text;

namespace BelneVel.Krl
{
    public class Lin : MovementBase
    {
        public ExpressionGeometric Point { get; set; }

        public override string ToKrl(Version version, Serialization.IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            if (Relative)
            {
                sb.Append("LIN_REL ");
            }
            else
            {
                sb.Append("LIN ");
            }
            // Point is rendered with a new Version and IndentationCounter rather than the ones
            // passed in.
            sb.Append(Point.ToKrl(new Version(), new Serialization.IndentationCounter()));
            if (BlendingParameterFirst != BlendingParameters.None)
            {
                // Each blending parameter prints as its enum member name.
                sb.AppendFormat(" {0}", BlendingParameterFirst);
                if (BlendingParameterSecond != BlendingParameters.None)
                {
                    sb.AppendFormat(" {0}", BlendingParameterSecond);
                }
            }
            // One space is written for any direction other than None, but only Tool and Base add
            // text after it.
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
            AppendCommentIfExisting(sb);
            return sb.ToString();
        }
    }
}
