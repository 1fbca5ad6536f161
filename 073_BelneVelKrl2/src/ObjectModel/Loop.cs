/*
 * Represents a KRL LOOP block as an instruction node that owns an ordered statement list and
 * forwards every container operation to it. It renders itself as indented KRL text and reports its
 * line span from its own line to its end marker. Cloning copies the position and comment,
 * deep-clones each child statement into the new loop, then copies the end marker and comment
 * element.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    internal class Loop : InstructionFlow, IKrlLoop, IStatementContainer, ISpanLines
    {
        public Loop()
        {
            // The list is created here, with this loop passed in, so it exists before any
            // forwarded Add or Insert call.
            Statements = new StatementList(this);
        }

        [NotNull]
        public StatementList Statements { get; }

        public override object Clone()
        {
            var clonedLoop = new Loop
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn,
                Comment = Comment
            };

            foreach (IKrlStatement statement in Statements)
            {
                // A child that is not a Statement makes this cast throw InvalidCastException.
                var cloned = (Statement) statement.Clone();
                // Adding through the container puts the copies into the new loop's own list, not
                // the original's.
                clonedLoop.Add(cloned);
            }

            clonedLoop.EndLoop = CloneProperty(clonedLoop, x => x.EndLoop);
            clonedLoop.CommentElement = CloneProperty(clonedLoop, x => x.CommentElement);
            return clonedLoop;
        }

        #region IStatementContainer implementation

        public int Count => Statements.Count;

        public IKrlStatement this[int index] => Statements[index];

        public void Insert(int index, IKrlStatement statement)
        {
            Statements.Insert(index, statement);
        }

        public void Remove(IKrlStatement statement)
        {
            Statements.Remove(statement);
        }

        public int IndexOf(IKrlStatement statement)
        {
            return Statements.IndexOf(statement);
        }

        public IKrlStatement Add(IKrlStatement statement)
        {
            Statements.Add(statement);
            // The same instance passed in is returned.
            return statement;
        }

        public IEnumerable<IKrlStatement> GetStatements()
        {
            return Statements;
        }

        #endregion

        public override string ToKrl(IFormatterContext context)
        {
            var builder = new StringBuilder();
            builder.Append(context.GetIndentation());
            builder.Append("LOOP");
            AppendCommentIfExisting(builder);
            builder.AppendLine();
            // Children are rendered one level deeper. The indent is restored before the end
            // keyword so that it lines up with LOOP.
            context.IncreaseIndent();
            foreach (IKrlStatement statement in Statements)
                builder.AppendLine(statement.ToKrl(context));
            context.DecreaseIndent();
            builder.Append(context.GetIndentation());
            // With no end marker set, a plain ENDLOOP is written.
            builder.Append(EndLoop?.ToKrl() ?? "ENDLOOP");
            return builder.ToString();
        }

        #region IKrlLoop implementation

        public IKrlEndLoop EndLoop { get; internal set; }

        #endregion

        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null) throw new ArgumentNullException(nameof(visitor));
            visitor.VisitLoop(this);
        }

        public IKrlNode EndElement => EndLoop;

        /// <summary>
        /// Gives -1 when EndLoop is null.
        /// </summary>
        public int EndLine => EndLoop?.Line ?? -1;

        public IKrlNode StartElement => this;

        public int StartLine => Line;
    }
}
