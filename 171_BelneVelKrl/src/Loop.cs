/*
 * Models an endless loop block, written as LOOP, its statements one per line, then ENDLOOP. The
 * parser links the closing EndLoop, which supplies EndLine; EndLine is -1 until it is linked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl
{
    public class Loop : InstructionFlow, IStatementContainer, IStatementHolder, ISpanLines
    {
        public Loop()
        {
            Statements = new List<Statement>();
        }

        public int EndLine {
            get
            {
                if(EndLoop == null)
                {
                    return -1;
                }
                else
                {
                    return EndLoop.ParsedFromLine;
                }
            }
        }

        public KrlElement StartElement { get { return this; } }

        public KrlElement EndElement { get { return EndLoop; } }

        public EndLoop EndLoop { get; internal set; }

        public int StartLine {
            get
            {
                return ParsedFromLine;
            }
        }

        /// <summary>
        /// The setter replaces the list, and AddStatement and GetStatements use whichever list is
        /// current.
        /// </summary>
        public List<Statement> Statements { get; set; }

        public Statement AddStatement(Statement statement)
        {
            Statements.Add(statement);
            return statement;
        }

        public override string ToKrl(Version version, Serialization.IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            sb.Append("LOOP");
            // The comment goes on the LOOP line, before the line break.
            AppendCommentIfExisting(sb);
            sb.AppendLine();
            foreach (Statement statement in Statements)
            {
                // Nested statements use the parameterless ToKrl, so the version and indentation
                // passed in do not reach them and they are written without indentation.
                sb.AppendLine(statement.ToKrl());
            }
            sb.Append("ENDLOOP");
            return sb.ToString();
        }

        public override string ToKrl()
        {
            return ToKrl(new Version(), new Serialization.IndentationCounter());
        }

        public IEnumerable<Statement> GetStatements()
        {
            return Statements;
        }
    }
}
