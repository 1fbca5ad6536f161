/*
 * Models the file header line that carries comment text. It is rendered as "&COMMENT" plus the
 * stored text, and Value mirrors Comment for the shared header interface.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System;
    using Contracts;

    internal class FileHeaderComment : FileHeaderStatement, IKrlFileHeaderComment
    {
        public override object Clone()
        {
            // The clone copies only the text and the position fields.
            return new FileHeaderComment
            {
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                EndColumn = this.EndColumn,
                Comment = this.Comment,
            };
        }

        public override string ToKrl(IFormatterContext context)
        {
            // Comment is appended as-is, so any surrounding spaces in the stored text appear in
            // the output.
            return "&COMMENT " + this.Comment;
        }

        public override void AcceptVisitor(IFilePartVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }
            visitor.VisitCommentHeader(this);
        }

        /// <summary>
        /// Read-only alias so callers of the header interface get the comment text.
        /// </summary>
        public string Value => this.Comment;

        public string Comment { get; set; }
    }
}
