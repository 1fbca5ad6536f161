/*
 * Models a circular motion statement made of an auxiliary help point, a target point, an optional
 * CA angle, and the blending and relative settings it inherits from MovementBase. ToKrl writes the
 * indentation, the CIRC or CIRC_REL keyword, then the point expression, then any comment. Clone
 * copies the plain fields first and then each child node through CloneProperty with the new
 * instance. GetPoints and GetElements expose the children for traversal, and AcceptVisitor
 * dispatches to VisitCirc.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     A paritical implementation of the <see cref="IKrlCircStatement" /> interface.
    /// </summary>
    /// <seealso cref="MovementBase" />
    /// <seealso cref="IKrlCircStatement" />
    internal class Circ : MovementBase, IKrlCircStatement
    {
        /// <summary>
        /// Gets or sets the CA angle.
        /// </summary>
        /// <value>The angle.</value>
        public IKrlAddition Angle { get; set; }

        /// <summary>
        /// Gets or sets the help point.
        /// </summary>
        /// <value>The help point.</value>
        /// <inheritdoc />
        public IKrlGeometricExpression HelpPoint { get; set; }
        /// <summary>
        ///     Converts to the krl syntax.
        /// </summary>
        /// <returns>The krl syntax.</returns>
        /// <inheritdoc />
        public override string ToKrl(IFormatterContext context)
        {
            var sb = new StringBuilder();

            sb.Append(context.GetIndentation());
            sb.Append(IsRelative ? "CIRC_REL " : "CIRC ");
            AppendPointExpression(sb);
            AppendCommentIfExisting(sb);

            return sb.ToString();
        }

        /// <summary>
        /// Builds the text after the keyword in a fixed order: points, angle, blending parameters,
        /// relative direction suffix.
        /// </summary>
        private void AppendPointExpression(StringBuilder sb)
        {
            // A "!" takes the place of both points; otherwise the help point comes before the
            // target, giving text such as "P1, P2".
            if (NoPointSpecified)
            {
                sb.Append("!");
            }
            else
            {
                sb.Append(HelpPoint.ToKrl());
                sb.Append(", ");
                sb.Append(Point.ToKrl());
            }

            // The angle follows the points, so an angle rendering as "90" yields "P1, P2, CA 90".
            if (Angle != null)
            {
                sb.Append(", CA ");
                sb.Append(Angle.ToKrl());
            }

            // The second blending parameter is written only when the first one is set, and each
            // enum name is written in upper case after a space.
            if (BlendingParameterFirst != BlendingParameters.None)
            {
                sb.AppendFormat(" {0}", Enum.GetName(typeof(BlendingParameters), BlendingParameterFirst).ToUpperInvariant());

                if (BlendingParameterSecond != BlendingParameters.None)
                {
                    sb.AppendFormat(" {0}", Enum.GetName(typeof(BlendingParameters), BlendingParameterSecond).ToUpperInvariant());
                }
            }

            // One shared space separates the preceding text from the #TOOL or #BASE suffix.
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

        /// <summary>
        ///     Clones the instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            var clone = new Circ
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn,
                Comment = Comment,
                IsRelative = IsRelative,
                RelativeDirection = RelativeDirection,

                BlendingParameterFirst = BlendingParameterFirst,
                BlendingParameterSecond = BlendingParameterSecond
            };

            // Child nodes are cloned after the object initializer because CloneProperty takes the
            // new clone, which must already exist. NoPointOperator is copied as well, although
            // ToKrl does not read it.
            clone.Point = CloneProperty(clone, x => x.Point);
            clone.HelpPoint = CloneProperty(clone, x => x.HelpPoint);
            clone.NoPointOperator = CloneProperty(clone, x => x.NoPointOperator);
            clone.Angle = CloneProperty(clone, x => x.Angle);

            clone.CommentElement = CloneProperty(clone, x => x.CommentElement);
            return clone;
        }

        /// <summary>
        ///     Returns all points.
        /// </summary>
        /// <returns>The points.</returns>
        /// <inheritdoc />
        public override IEnumerable<IKrlGeometricExpression> GetPoints()
        {
            // Yields the help point before the target and skips any that are null, so the sequence
            // holds zero to two points.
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
        ///     Accepts a visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        /// <inheritdoc />
        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null) throw new ArgumentNullException(nameof(visitor));

            visitor.VisitCirc(this);
        }

        /// <summary>
        ///     Returns all direct subelements.
        /// </summary>
        /// <returns>The elements.</returns>
        /// <inheritdoc />
        public override IEnumerable<IKrlNode> GetElements()
        {
            // The target point comes first here, unlike GetPoints, and is yielded without a null
            // check; the help point and angle follow only when set.
            yield return Point;

            if (HelpPoint != null)
            {
                yield return HelpPoint;
            }

            if (Angle != null)
            {
                yield return Angle;
            }
        }
    }
}
