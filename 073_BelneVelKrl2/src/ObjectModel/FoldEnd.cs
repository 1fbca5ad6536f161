/*
 * Models an ";ENDFOLD" marker inside a statement list. It undoes the indent raised by its fold
 * before writing itself, so the pair lines up. Its text is held in Comment, which Value aliases.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System;
    using System.Text;
    using Contracts;
    using Interfaces;

    internal class FoldEnd : Statement, IKrlEndFold, IInternalEndFold
    {
        public void SetFold(IKrlFold fold)
        {
            this.Fold = fold;
        }

        public override object Clone()
        {
            var clone = new FoldEnd
            {
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                EndColumn = this.EndColumn,
                Comment = this.Comment,
            };
            // The back-link to the fold is not copied. Until SetFold is called, the clone's ToKrl
            // leaves the indent unchanged.
            clone.CommentElement = this.CloneProperty<FoldEnd, IKrlComment>(clone, x => x.CommentElement);
            return clone;
        }

        public IKrlFold Fold { get; private set; }

        public override string ToKrl(IFormatterContext context)
        {
            // The indent is lowered before the indentation is read, so ";ENDFOLD" sits at the same
            // level as its ";FOLD".
            if (context.IndentFoldContent && this.Fold != null)
            {
                context.DecreaseIndent();
            }
            var builder = new StringBuilder();
            builder.Append(context.GetIndentation());
            builder.Append(";ENDFOLD");
            // As with Fold, whitespace-only text is still appended.
            if (!string.IsNullOrEmpty(this.Value))
            {
                builder.Append(" ");
                builder.Append(this.Value);
            }
            return builder.ToString();
        }

        public override void AcceptVisitor(IStatementVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }
            visitor.VisitEndFold(this);
        }

        public string Value { get { return this.Comment; } set { this.Comment = value; } }
    }
}
