/*
 * Models a ";ENDFOLD" marker at file level. It mirrors the file-level fold: its text is held in
 * Comment, which Value aliases. It links back to its fold through SetFold, has no previous or next
 * statement, and rejects statement visitors.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System;
    using Contracts;
    using Interfaces;

    internal class FilePartFoldEnd : FilePart, IFilePartFoldEnd, ICommentedItem, IInternalEndFold
    {
        public string Comment { get; set; }

        public IKrlComment CommentElement { get; set; }

        public IKrlFold Fold { get; private set; }

        public string Value { get { return this.Comment; } set { this.Comment = value; } }

        public override object Clone()
        {
            var clone = new FilePartFoldEnd
            {
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                EndColumn = this.EndColumn,
                Comment = this.Comment,
            };
            clone.CommentElement = this.CloneProperty<FilePartFoldEnd, IKrlComment>(clone, x => x.CommentElement);
            return clone;
        }

        public override void AcceptVisitor(IFilePartVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }
            visitor.VisitEndFold(this);
        }

        public override string ToKrl(IFormatterContext context)
        {
            // Whitespace-only text is dropped. Value "  " renders as plain ";ENDFOLD".
            if (!string.IsNullOrWhiteSpace(this.Value))
            {
                return ";ENDFOLD " + this.Value;
            }
            return ";ENDFOLD";
        }

        public IStatementContainer Container { get; set; }

        /// <summary>
        /// A file part has no neighbouring statements, so both Previous and Next return null.
        /// </summary>
        public IKrlStatement Previous => null;

        public IKrlStatement Next => null;

        public void AcceptVisitor(IStatementVisitor visitor)
        {
            // Like the file-level fold, this part can only be visited through the file-part
            // visitor overload.
            throw new NotSupportedException("This EndFold is not a statement but a file part");
        }

        /// <summary>
        /// Links back to the opening fold. Clone leaves this link empty.
        /// </summary>
        public void SetFold(IKrlFold fold)
        {
            this.Fold = fold;
        }
    }
}
