/*
 * Holds the statement list for the then-branch of an If. StartLine and EndLine are fixed at -1,
 * and ToKrl writes each statement on its own line with no indentation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl
{
    public class IfThen : KrlElement, IStatementContainer, IStatementHolder, ICommentedItem
    {
        /// <summary>
        /// Statements returns this same list, so callers who change it change the branch.
        /// </summary>
        private readonly List<Statement> statements;

        public IfThen()
        {
            statements = new List<Statement>();
        }

        /// <summary>
        /// If.Comment reads and writes this property, so the IF line's comment is stored here.
        /// </summary>
        public string Comment { get; set; }
        public int EndLine { get { return -1; } }
        public int StartLine { get { return -1; } }
        public List<Statement> Statements { get { return statements; } }

        public Statement AddStatement(Statement statement)
        {
            statements.Add(statement);
            return statement;
        }

        public IEnumerable<Statement> GetStatements()
        {
            return Statements;
        }

        public override string ToKrl(Version version, Serialization.IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            foreach (Statement statement in statements)
            {
                // Each statement is followed by a line break, so non-empty output ends with a
                // newline.
                sb.AppendLine(statement.ToKrl(version, indentationCounter));
            }
            return sb.ToString();
        }
    }
}
