/*
 * Models a KRL assignment, target reference = expression. Several assignments written on one line
 * form a doubly linked chain through NextAssignment and PreviousAssignment. Only the first link
 * writes the indentation, each link appends its successor after a blank, and only the last writes
 * the line comment, so calling ToKrl on the head renders the whole line. GetComment walks the
 * chain in the same way. Clone copies only this link and not the chain links, so a cloned link
 * renders as a line of its own.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// id = expression; several assignments on one line are chained through NextAssignment.
    /// </summary>
    internal class Assignment : Statement, IKrlAssignment, IMultiElementLine
    {
        public IdReference IdReference { get; internal set; }

        public Expression Expression { get; internal set; }

        public Assignment NextAssignment { get; internal set; }

        public Assignment PreviousAssignment { get; internal set; }

        IKrlIdentifierReference IKrlAssignment.IdReference => IdReference;

        IKrlExpression IKrlAssignment.Expression => Expression;

        public IKrlIdentifier Identifier => IdReference?.Identifier;

        /// <summary>
        /// The comment of the line; in a chain it stands after the last assignment.
        /// </summary>
        public string GetComment()
        {
            // Recurses to the tail of the chain. For 'a=1 b=2 ;c' the head returns the comment
            // held by the b link.
            return NextAssignment != null ? NextAssignment.GetComment() : Comment;
        }

        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));
            visitor.VisitAssignment(this);
        }

        public override object Clone()
        {
            var clone = new Assignment
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn,
                Comment = Comment
            };
            clone.IdReference = CloneProperty(clone, x => x.IdReference);
            clone.Expression = CloneProperty(clone, x => x.Expression);
            clone.CommentElement = CloneProperty(clone, x => x.CommentElement);
            return clone;
        }

        public override string ToKrl(IFormatterContext context)
        {
            var krl = new StringBuilder();
            // A link with a predecessor is written by that predecessor after a blank, so indenting
            // it here would put the indentation in the middle of the line.
            if (PreviousAssignment == null)
                krl.Append(context.GetIndentation());
            krl.Append(IdReference?.ToKrl(context));
            krl.Append("=");
            krl.Append(Expression?.ToKrl(context));
            // Example: a=1 chained to b=2 renders as 'a=1 b=2', followed only by b's comment.
            if (NextAssignment != null)
                krl.Append(" ").Append(NextAssignment.ToKrl(context));
            else
                AppendCommentIfExisting(krl);
            return krl.ToString();
        }

        public IEnumerable<IKrlNode> GetElements()
        {
            if (IdReference != null)
                yield return IdReference;
            if (Expression != null)
                yield return Expression;
            if (CommentElement != null)
                yield return CommentElement;
        }
    }
}
