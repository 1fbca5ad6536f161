/*
 * Rejects any statement other than TimeBlockStart with an ArgumentException. For a TimeBlockStart
 * it throws NotImplementedException, so processing never returns a result.
 */
using System;
using BelneVel.KrlInterpreter.Processing.Statements;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.KrlInterpreter.Processing.MotionStatements
{
    /// <summary>
    /// Interpreter for <see cref="TimeBlockStart"/>.
    /// </summary>
    class TimeBlockStartInterpreter : StatementInterpreter
    {
        /// <inheritdoc />
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            // The type check runs first, so a wrong statement gives an ArgumentException rather
            // than NotImplementedException.
            if (!(step.Statement is TimeBlockStart))
            {
                throw new ArgumentException("Statement must be of type TimeBlockStart.");
            }

            throw new NotImplementedException("The interpreter for the statement type TimeBlockStart was not implemented yet.");
        }
    }
}
