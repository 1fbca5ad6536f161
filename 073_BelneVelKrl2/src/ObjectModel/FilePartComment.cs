/*
 * Models a whole-line comment, or an empty line, at file level. ToKrl writes the stored text after
 * a semicolon. GetElements splits the line into leading blank space followed by the comment node,
 * so the line's columns are fully covered. IsEmptyLine depends only on whether a comment node is
 * attached.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using Contracts;
    using Interfaces;

    internal class FilePartComment : FilePart, ICommentedItem, IMultiElementLine, IFilePartComment
    {
        public string Comment { get; set; }

        /// <summary>
        /// The line counts as empty whenever no comment node is attached, even if Comment text has
        /// been set.
        /// </summary>
        public bool IsEmptyLine()
        {
            return this.CommentElement == null;
        }

        public IKrlComment CommentElement { get; set; }

        public override string ToKrl(IFormatterContext context)
        {
            var builder = new StringBuilder();
            // A null Comment produces an empty string rather than a lone semicolon.
            if (this.Comment != null)
            {
                builder.Append(";");
                builder.Append(this.Comment);
            }
            return builder.ToString();
        }

        public override object Clone()
        {
            var clone = new FilePartComment
            {
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                EndColumn = this.EndColumn,
                Comment = this.Comment,
            };
            clone.CommentElement = this.CloneProperty<FilePartComment, IKrlComment>(clone, x => x.CommentElement);
            return clone;
        }

        public override void AcceptVisitor(IFilePartVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }
            visitor.VisitComment(this);
        }

        public IEnumerable<IKrlNode> GetElements()
        {
            // A part spanning only column 1 is treated as a blank line and yields a single
            // one-column EmptySpace, with no comment node.
            if (this.Column == 1 && this.EndColumn == 1)
            {
                yield return new EmptySpace { Line = this.Line, Column = 1, EndColumn = 1, Parent = this, Module = this.Module };
            }
            else
            {
                // Leading space covers columns 1 to Column-1. For example, Column 5 yields
                // EmptySpace 1–4 and then the comment node.
                if (this.Column > 1)
                {
                    yield return new EmptySpace { Line = this.Line, Column = 1, EndColumn = this.Column - 1, Parent = this, Module =  this.Module };
                }
                // The comment node is yielded even when it is null.
                yield return this.CommentElement;
            }
        }
    }
}
