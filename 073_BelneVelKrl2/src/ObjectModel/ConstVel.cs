/*
 * Models a CONST_VEL statement and turns it back into source text. ToKrl writes the keyword, the
 * START or END choice, the path expression's own text, an optional ONSTART flag and any trailing
 * comment. Clone rebuilds the node with copied child elements whose Parent points at the copy.
 * AcceptVisitor passes the node to the visitor's ConstVel handler after rejecting a null visitor.
 */
using System;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal class ConstVel : SplineEntry, IKrlConstVelStatement
    {
        public bool OnStart { get; set; }
        public IKrlAddition PathExpression { get; set; }
        public VelocityType Type { get; set; }

        public override int Column { get; internal set; }
        public EqualSign Equal { get; internal set; }

        public override string ToKrl(IFormatterContext context)
        {
            StringBuilder builder = new StringBuilder(context.GetIndentation());
            // Any Type other than VelocityType.Start is written as END.
            builder.AppendFormat("CONST_VEL {0} = ", Type == VelocityType.Start ? "START" : "END");
            // PathExpression must be set here, and it is rendered with the same formatter context.
            builder.Append(PathExpression.ToKrl(context));
            if (OnStart)
                builder.Append(" ONSTART");
            AppendCommentIfExisting(builder);
            return builder.ToString();
        }

        public override object Clone()
        {
            var clone = new ConstVel {Line = Line, Column = Column, ParsedToLine = ParsedToLine, EndColumn = EndColumn, Comment = Comment, Type = Type, OnStart = OnStart };
            // The cast requires a non-null PathExpression to be an Addition. Each cloned child is
            // re-parented so that the copy's tree never points back into the original.
            Addition pathExpression = (Addition)PathExpression?.Clone();
            if (pathExpression != null)
            {
                pathExpression.Parent = clone;
                clone.PathExpression = pathExpression;
            }
            EqualSign equal = (EqualSign) Equal?.Clone();
            if (equal != null)
            {
                equal.Parent = clone;
                clone.Equal = equal;
            }
            Comment comment = (Comment) CommentElement?.Clone();
            if (comment != null)
            {
                clone.CommentElement = comment;
                comment.Parent = clone;
            }
            return clone;
        }

        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));
            visitor.VisitConstVel(this);
        }
    }
}
