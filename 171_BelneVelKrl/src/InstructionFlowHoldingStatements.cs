/*
 * Abstract flow statement that owns a statement list. AddStatement appends its argument and
 * returns it. The Statements setter replaces the list, and both methods work on whichever list is
 * current.
 */
using System.Collections.Generic;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl
{
    public abstract class InstructionFlowHoldingStatements : InstructionFlow, IStatementHolder, IStatementContainer
    {
        protected InstructionFlowHoldingStatements()
        {
            Statements = new List<Statement>();
        }

        public List<Statement> Statements { get; set; }

        public Statement AddStatement(Statement statement)
        {
            Statements.Add(statement);
            return statement;
        }

        public IEnumerable<Statement> GetStatements()
        {
            return Statements;
        }
    }
}
