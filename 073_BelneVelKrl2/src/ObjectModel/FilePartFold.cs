/*
 * Models a ";FOLD" marker at file level, outside any statement list. It shares the fold interfaces
 * with the statement-level Fold, but it rejects statement visitors. Its text lives in Comment,
 * which Value aliases. The matching end marker is linked afterwards through SetEndFold.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System;
    using Contracts;
    using Interfaces;

    internal class FilePartFold : FilePart, IFilePartFold, ICommentedItem, IInternalFold
    {
        public override object Clone()
        {
            var clone = new FilePartFold
            {
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                EndColumn = this.EndColumn,
                Comment = this.Comment,
            };
            clone.CommentElement = this.CloneProperty<FilePartFold, IKrlComment>(clone, x => x.CommentElement);
            return clone;
        }

        public override void AcceptVisitor(IFilePartVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }
            visitor.VisitFold(this);
        }

        public override string ToKrl(IFormatterContext context)
        {
            // There is no null or empty check, so a fold with no text still renders as ";FOLD "
            // with a trailing space.
            return ";FOLD " + this.Value;
        }

        public IKrlEndFold EndFold { get; private set; }

        public string Comment { get; set; }

        public IKrlComment CommentElement { get; set; }

        /// <summary>
        /// Value and Comment share one backing property, so setting either changes the rendered
        /// fold text.
        /// </summary>
        public string Value { get { return this.Comment; } set { this.Comment = value; } }

        public IStatementContainer Container { get; set; }

        /// <summary>
        /// Previous and Next have no setter or initializer, so they are always null for this
        /// file-level part.
        /// </summary>
        public IKrlStatement Previous { get; }

        public IKrlStatement Next { get; }

        public void AcceptVisitor(IStatementVisitor visitor)
        {
            // Statement visitors are refused. This node must be visited through the file-part
            // AcceptVisitor overload.
            throw new NotSupportedException("This Fold is not a statement but a file part");
        }

        /// <summary>
        /// Pairs this fold with its end marker. Clone does not carry the link over.
        /// </summary>
        public void SetEndFold(IKrlEndFold endFold)
        {
            this.EndFold = endFold;
        }
    }
}
