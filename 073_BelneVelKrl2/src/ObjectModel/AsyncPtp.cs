/*
 * Models the ASYPTP statement, whose target is held as a geometric expression. ToKrl writes the
 * indented keyword, the point and any comment. Clone copies the position and the comment text
 * first, then clones the point and the comment element with the new instance passed in.
 */
using System;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// ASYPTP point: an asynchronous motion of the external axes.
    /// </summary>
    internal class AsyncPtp : Statement, IKrlAsyncPtpStatement
    {
        public IKrlGeometricExpression Point { get; internal set; }

        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));
            visitor.VisitAsyncPtp(this);
        }

        public override object Clone()
        {
            var clone = new AsyncPtp
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn,
                Comment = Comment
            };
            clone.Point = CloneProperty(clone, x => x.Point);
            clone.CommentElement = CloneProperty(clone, x => x.CommentElement);
            return clone;
        }

        public override string ToKrl(IFormatterContext context)
        {
            var krl = new StringBuilder(context.GetIndentation() + "ASYPTP ");
            // When there is no point the line is just 'ASYPTP ', including the trailing blank.
            krl.Append(Point?.ToKrl(context));
            AppendCommentIfExisting(krl);
            return krl.ToString();
        }
    }
}
