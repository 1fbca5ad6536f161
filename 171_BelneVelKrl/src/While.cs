/*
 * Represents a KRL WHILE loop holding a condition and a list of body statements. It serializes as
 * a WHILE header with any comment, one line per statement, and ENDWHILE. Its span runs from the
 * line it was parsed from to its EndWhile, which is assigned only within the assembly.
 */
namespace BelneVel.Krl
{
    using BelneVel.Krl.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public class While : InstructionFlow, IStatementContainer, IStatementHolder, ISpanLines
    {
        public While()
            : base()
        {
            // Starts with an empty list so AddStatement works right away.
            this.Statements = new List<Statement>();
        }
        public KrlElement EndElement
        {
            get { return this.EndWhile; }
        }
        public int EndLine
        {
            get
            {
                // Returns -1 while no EndWhile is attached.
                return this.EndWhile == null ? -1 : this.EndWhile.ParsedFromLine;
            }
        }
        public EndWhile EndWhile
        {
            get;
            internal set;
        }
        public Expression Expression
        {
            get;
            set;
        }
        public KrlElement StartElement
        {
            get { return this; }
        }
        public int StartLine
        {
            get
            {
                return this.ParsedFromLine;
            }
        }

        public List<Statement> Statements
        {
            get;
            set;
        }

        /// <summary>
        /// Appends to the end and returns the same statement so callers can keep working with it.
        /// </summary>
        public Statement AddStatement(Statement statement)
        {
            this.Statements.Add(statement);
            return statement;
        }

        public IEnumerable<Statement> GetStatements()
        {
            return this.Statements;
        }
        public override string ToKrl(Version version,
                                     Serialization.IndentationCounter indentationCounter)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(@"WHILE ");
            sb.Append(this.Expression.ToKrl());
            AppendCommentIfExisting(sb);
            sb.AppendLine();
            foreach (var stmt in this.Statements)
            {
                // Each statement ends its own line, and the body is not indented here.
                sb.AppendLine(stmt.ToKrl());
            }
            sb.Append(@"ENDWHILE");
            return sb.ToString();
        }

    }
}
