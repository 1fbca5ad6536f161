/*
 * Rejects any statement other than TimeBlockPart with an ArgumentException. For a TimeBlockPart it
 * throws NotImplementedException, so processing never returns a result.
 */
using System;
using BelneVel.KrlInterpreter.Processing.Statements;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.KrlInterpreter.Processing.MotionStatements
{
    /// <summary>
    /// Interpreter for <see cref="TimeBlockPart"/>.
    /// </summary>
    class TimeBlockPartInterpreter : StatementInterpreter
    {
        /// <inheritdoc />
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            // The type check runs first, so a wrong statement gives an ArgumentException rather
            // than NotImplementedException.
            if (!(step.Statement is TimeBlockPart))
            {
                throw new ArgumentException("Statement must be of type TimeBlockPart.");
            }

            throw new NotImplementedException("The interpreter for the statement type TimeBlockPart was not implemented yet.");
        }
    }
}
