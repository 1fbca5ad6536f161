/*
 * Shared model of the asynchronous axis statements. A subclass supplies only its keyword; this
 * base writes the keyword, the optional axis number and the comment, chooses the visitor method,
 * and clones the statement.
 */
using System;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// Common part of the ASYCANCEL, ASYCONT and ASYSTOP statements: keyword and axis number.
    /// </summary>
    internal abstract class AsyStatement : Statement, IKrlAsyncStatement
    {
        public Expression AxisNumber { get; internal set; }

        IKrlExpression IKrlAsyncStatement.AxisNumber => AxisNumber;

        protected abstract string GetAsyncType();

        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));
            // Dispatch goes by the contract interface the concrete type implements. A subclass
            // that implements none of the three is passed to no visitor method, and no error is
            // raised.
            switch (this)
            {
                case IKrlAsyncCancel cancel:
                    visitor.VisitAsyncCancel(cancel);
                    break;
                case IKrlAsyncContinue asyncContinue:
                    visitor.VisitAsyncContinue(asyncContinue);
                    break;
                case IKrlAsyncStop stop:
                    visitor.VisitAsyncStop(stop);
                    break;
            }
        }

        public override object Clone()
        {
            // Creates an instance of the runtime subclass, allowing a non-public parameterless
            // constructor. One Clone therefore serves all three statements and keeps the right
            // keyword.
            var clone = (AsyStatement)Activator.CreateInstance(GetType(), true);
            clone.Line = Line;
            clone.Column = Column;
            clone.ParsedToLine = ParsedToLine;
            clone.EndColumn = EndColumn;
            clone.Comment = Comment;
            clone.AxisNumber = CloneProperty(clone, x => x.AxisNumber);
            clone.CommentElement = CloneProperty(clone, x => x.CommentElement);
            return clone;
        }

        public override string ToKrl(IFormatterContext context)
        {
            var krl = new StringBuilder(context.GetIndentation() + GetAsyncType());
            // Without an axis number only the keyword is written, e.g. 'ASYSTOP'; with one the
            // output is e.g. 'ASYSTOP 1'.
            if (AxisNumber != null)
                krl.Append(" ").Append(AxisNumber.ToKrl(context));
            AppendCommentIfExisting(krl);
            return krl.ToString();
        }
    }
}
