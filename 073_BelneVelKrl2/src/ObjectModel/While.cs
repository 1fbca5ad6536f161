/*
 * Represents a WHILE loop: a condition expression, a body held in a StatementList owned by this
 * node, and the ENDWHILE node that closes it. The collection members delegate straight to that
 * list. ToKrl writes the header, the body one indent level deeper and the closing line. The
 * ISpanLines members report the lines from this node to ENDWHILE.
 */
using System.Collections.Generic;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    internal class While : InstructionFlow, IKrlWhile, IStatementContainer, IStatementHolder, ISpanLines, IMultiElementLine
    {
        public While ()
        {
            // The body list is created with this loop passed as owner, before any statement is
            // added.
            Statements = new StatementList(this);
        }
        public StatementList Statements { get; private set; }

        public int Count
        {
            get { return Statements.Count; }
        }

        public IKrlStatement this[int index]
        {
            get { return Statements[index]; }
        }

        public int IndexOf(IKrlStatement statement)
        {
            return Statements.IndexOf(statement);
        }

        public IKrlStatement Add(IKrlStatement statement)
        {
            Statements.Add(statement);
            return statement;
        }

        public void Insert(int index, IKrlStatement statement)
        {
            Statements.Insert(index, statement);
        }

        public void Remove(IKrlStatement statement)
        {
            Statements.Remove(statement);
        }

        public IEnumerable<IKrlStatement> GetStatements()
        {
            return Statements;
        }

        public IKrlEndWhile EndWhile { get; internal set; }
        public IKrlExpression Expression { get; set; }
        /// <summary>
        /// The condition uses its parameterless ToKrl. Indentation is raised around the body only,
        /// so ENDWHILE lines up with WHILE. EndWhile must be set, and its comment is appended after
        /// a semicolon.
        /// </summary>
        public override string ToKrl(IFormatterContext context)
        {
            var retval = new StringBuilder();
            retval.Append(context.GetIndentation() + "WHILE ");
            retval.Append(Expression.ToKrl());
            AppendCommentIfExisting(retval);
            retval.AppendLine();
            context.IncreaseIndent();
            foreach (var statement in Statements)
                retval.AppendLine(statement.ToKrl(context));
            context.DecreaseIndent();
            retval.Append(context.GetIndentation() + "ENDWHILE");
            if (EndWhile.CommentElement != null)
                retval.Append(";" + EndWhile.Comment);
            return retval.ToString();
        }

        /// <summary>
        /// Body statements are cloned one by one and added in order to the clone's own list. The
        /// condition, ENDWHILE and comment element follow through CloneProperty.
        /// </summary>
        public override object Clone()
        {
            var retVal = new While()
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn,
                Comment = Comment
            };

            foreach (var statement in Statements)
            {
                var clone = (IKrlStatement)statement.Clone();
                retVal.Add(clone);
            }

            retVal.Expression = CloneProperty(retVal, x => x.Expression);
            retVal.EndWhile = CloneProperty(retVal, x => x.EndWhile);
            retVal.CommentElement = CloneProperty(retVal, x => x.CommentElement);

            return retVal;
        }

        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if 
                (visitor == null)
            {
                throw new System.ArgumentNullException("visitor");
            }

            visitor.VisitWhileLoop(this);
        }

        #region Implementation of IMultiElementLine

        /// <summary>
        /// Only the condition is yielded; the comment element is not.
        /// </summary>
        public IEnumerable<IKrlNode> GetElements()
        {
            yield return Expression;
        }

        #endregion

        #region Implementation of ISpanLines

        public IKrlNode EndElement
        {
            get { return EndWhile; }
        }

        /// <summary>
        /// Returns -1 when no ENDWHILE is attached.
        /// </summary>
        public int EndLine
        {
            get { return EndWhile?.Line ?? -1; }
        }

        /// <summary>
        /// The loop node itself marks the start, so StartLine is its own Line.
        /// </summary>
        public IKrlNode StartElement
        {
            get { return this; }
        }

        public int StartLine
        {
            get { return Line; }
        }

        #endregion
    }
}
