/*
 * Models an IF statement with a condition, a then-block and an optional else-block. The parser
 * links the closing EndIf, which supplies EndLine. ToKrl raises the indentation for nested
 * statements and lowers it for the ELSE and ENDIF lines; the caller indents the IF line itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl
{
    public class If : InstructionFlow, IStatementHolder, ISpanLines
    {
        public If()
        {
            StatementsThen = new IfThen();
        }

        /// <summary>
        /// The comment is stored on the then-block, so replacing StatementsThen discards it.
        /// </summary>
        public override string Comment { get { return StatementsThen.Comment; } set { StatementsThen.Comment = value; } }

        public KrlElement EndElement { get { return EndIf; } }

        public EndIf EndIf { get; internal set; }

        /// <summary>
        /// Returns -1 until a matching EndIf has been linked.
        /// </summary>
        public int EndLine {
            get
            {
                if(EndIf == null)
                {
                    return -1;
                }
                return EndIf.ParsedFromLine;
            }
        }

        public Expression Expression { get; set; }

        public KrlElement StartElement { get { return this; } }

        public int StartLine {
            get
            {
                return ParsedFromLine;
            }
        }

        /// <summary>
        /// May be null; ToKrl leaves out ELSE when this is null or has no statements.
        /// </summary>
        public IfElse StatementsElse { get; set; }

        public IfThen StatementsThen { get; set; }

        /// <summary>
        /// Always adds to the then-branch. Else statements must be added through StatementsElse.
        /// </summary>
        public Statement AddStatement(Statement statement)
        {
            StatementsThen.AddStatement(statement);
            return statement;
        }

        /// <summary>
        /// Yields then-statements followed by else-statements, with nothing marking where the
        /// branches meet.
        /// </summary>
        public IEnumerable<Statement> GetStatements()
        {
            if (StatementsThen != null)
            {
                foreach (Statement statement in StatementsThen.GetStatements())
                {
                    yield return statement;
                }
            }
            if (StatementsElse != null)
            {
                foreach (Statement statement in StatementsElse.GetStatements())
                {
                    yield return statement;
                }
            }
        }

        public override string ToKrl(Version version, Serialization.IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();

            // Raised before the body so that each then-statement sits one level deeper than IF.
            indentationCounter.Up();
            sb.Append("IF ");
            // Expression must be set, or this line throws.
            sb.Append(Expression.ToKrl(version, indentationCounter));
            sb.AppendLine(" THEN");
            // THEN has already ended the line, so ";comment" starts the next line, just before the
            // first statement's indentation.
            AppendCommentIfExisting(sb);
            foreach (Statement statement in StatementsThen.GetStatements())
            {
                sb.Append(indentationCounter.GetIndentation());
                sb.Append(statement.ToKrl(version, indentationCounter));
                sb.AppendLine();
            }
            if (StatementsElse != null && StatementsElse.GetStatements().Any())
            {
                // Dropping and then raising the level puts ELSE level with IF and the
                // else-statements back one level deeper.
                indentationCounter.Down();
                sb.Append(indentationCounter.GetIndentation());
                sb.AppendLine("ELSE");
                indentationCounter.Up();
                foreach (Statement statement in StatementsElse.GetStatements())
                {
                    sb.Append(indentationCounter.GetIndentation());
                    sb.Append(statement.ToKrl(version, indentationCounter));
                    sb.AppendLine();
                }
            }
            // The counter ends where it started. Starting at level 1, the statements sit at level
            // 2 and ENDIF returns to level 1.
            indentationCounter.Down();
            sb.Append(indentationCounter.GetIndentation());
            sb.Append("ENDIF");
            return sb.ToString();
        }
    }
}
