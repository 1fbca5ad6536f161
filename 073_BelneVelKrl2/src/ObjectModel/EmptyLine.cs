/*
 * Models a blank or comment-only line as a statement. Depending on the formatter context it
 * renders as nothing, as indentation, or as a ';' comment, and it dispatches to the visitor's
 * empty-line hook. It exposes its contents as a space element plus an optional comment element,
 * and cloning copies that comment element and reparents it to the clone.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    internal class EmptyLine : Statement, IKrlEmptyLine, IMultiElementLine
    {
        public override int Column
        {
            get { return 1; }
        }

        public override string ToKrl(Contracts.IFormatterContext context)
        {
            if (Comment == null)
            {
                // A line without a comment yields indentation only if the context asks for
                // indented empty lines; otherwise it yields an empty string.
                return context.IndentEmptyLines ? context.GetIndentation() : string.Empty;
            }

            // The ';' is added here in front of Comment, and indentation is added only when the
            // context asks for indented comments.
            if (context.IndentComments) return context.GetIndentation() + ";" + Comment;
            return ";" + Comment;
        }

        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            visitor.VisitEmptyLine(this);
        }

        public override object Clone()
        {
            var clone = new EmptyLine
                           {
                               Line = Line,
                               Column = Column,
                               ParsedToLine = ParsedToLine,
                               Comment = Comment
                           };
            if (CommentElement != null)
            {
                var c = (Comment)CommentElement.Clone();
                // The copied comment is pointed at the clone, so it does not stay attached to the
                // original line.
                c.Parent = clone;
                clone.CommentElement = c;
            }
            return clone;
        }

        public IEnumerable<IKrlNode> GetElements()
        {
            // A comment starting after column 1 is preceded by a space element covering the
            // columns before it; without a comment the whole line is one space element.
            if (CommentElement != null)
            {
                if (CommentElement.Column > 1)
                    yield return new EmptySpace { Line = Line, Column = 1, EndColumn = CommentElement.Column - 1, Parent = this };
                yield return CommentElement;
            }
            else
                yield return new EmptySpace { Line = Line, Column = 1, EndColumn = 1, Parent = this };
        }
    }
}
