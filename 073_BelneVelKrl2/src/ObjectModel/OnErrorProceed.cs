/*
 * Represents the ON_ERROR_PROCEED statement. It renders as the indented keyword plus any trailing
 * comment, clones with a copy of its comment element, and dispatches itself to the visitor.
 * IsSupportedStatement is a type filter naming the statement kinds that are rejected.
 */
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using System;
using System.Text;

namespace BelneVel.Krl2.ObjectModel
{
    internal class OnErrorProceed : InstructionFlow, IKrlOnErrorProceed, ICommentedItem
    {
        public override string ToKrl(IFormatterContext context)
        {
            var builder = new StringBuilder();

            builder.Append(context.GetIndentation() );

            builder.Append("ON_ERROR_PROCEED");

            AppendCommentIfExisting(builder);

            return builder.ToString();
        }

        public override object Clone()
        {
            var cloned_comment = (Comment)this.CommentElement?.Clone();
            return new OnErrorProceed
            {
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                EndColumn = this.EndColumn,
                Comment = this.Comment,
                CommentElement = cloned_comment
            };
        }

        public override void AcceptVisitor([NotNull]IStatementVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            visitor.VisitOnErrorProceed(this);
        }

        /// <summary>
        /// Returns false for each type named in the first test, for AsyStatement and for
        /// SplineSegment, and true for any other statement; a null statement matches none of the is
        /// tests and therefore yields true.
        /// </summary>
        internal static bool IsSupportedStatement(IKrlStatement statement)
        {
            if (statement is If || statement is For || statement is Repeat || statement is Switch || statement is While || statement is Loop || statement is Goto || statement is MoveEmi || statement is SplineBlock || statement is PtpSplineBlock || statement is AsyncPtp)
            {
                return false;
            }

            if(statement is AsyStatement)
            {
                return false;
            }

            return !(statement is SplineSegment);
        }
    }
}
