/*
 * Models a ";FOLD" marker inside a statement list. Its text is stored in Comment, with Value as an
 * alias. It writes the marker at the current indentation and, when paired with an end fold and the
 * context asks for it, raises the indent level so that the matching FoldEnd can lower it again.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System;
    using System.Text;
    using Contracts;
    using Interfaces;

    internal class Fold : Statement, IKrlFold, IInternalFold
    {
        public void SetEndFold(IKrlEndFold endFold)
        {
            this.EndFold = endFold;
        }

        public string Value { get { return this.Comment; } set { this.Comment = value; } }

        public IKrlEndFold EndFold { get; internal set; }

        /// <summary>
        /// Indentation is emitted before the marker, so the fold lines up with the surrounding
        /// statements.
        /// </summary>
        public override string ToKrl(IFormatterContext context)
        {
            var builder = new StringBuilder();
            builder.Append(context.GetIndentation());
            builder.Append(";FOLD");
            // Only null or empty text is skipped. Whitespace-only text is still appended after a
            // space.
            if (!string.IsNullOrEmpty(this.Value))
            {
                builder.Append(" ");
                builder.Append(this.Value);
            }
            // The indent is raised only when an end fold is linked. FoldEnd lowers it only when
            // its fold is linked, so if only one side of a pair is linked the levels drift.
            if (context.IndentFoldContent && this.EndFold != null)
            {
                context.IncreaseIndent();
            }
            return builder.ToString();
        }

        public override void AcceptVisitor(IStatementVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }
            visitor.VisitFold(this);
        }

        public override object Clone()
        {
            var clone = new Fold
            {
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                EndColumn = this.EndColumn,
                Comment = this.Comment,
            };
            // EndFold is not copied, so the clone does not raise indentation until SetEndFold is
            // called on it.
            var comment = (Comment)this.CommentElement?.Clone();
            if (comment != null)
            {
                clone.CommentElement = comment;
                comment.Parent = clone;
            }
            return clone;
        }
    }
}
