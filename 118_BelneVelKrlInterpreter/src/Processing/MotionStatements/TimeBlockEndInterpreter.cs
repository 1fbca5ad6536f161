/*
 * Rejects any statement other than TimeBlockEnd with an ArgumentException. For a TimeBlockEnd it
 * throws NotImplementedException, so processing never returns a result.
 */
using System;
using BelneVel.KrlInterpreter.Processing.Statements;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.KrlInterpreter.Processing.MotionStatements
{
    /// <summary>
    /// Interpreter for <see cref="TimeBlockEnd"/>.
    /// </summary>
    class TimeBlockEndInterpreter : StatementInterpreter
    {
        /// <inheritdoc />
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            // The type check runs first, so a wrong statement gives an ArgumentException rather
            // than NotImplementedException.
            if (!(step.Statement is TimeBlockEnd))
            {
                throw new ArgumentException("Statement must be of type TimeBlockEnd.");
            }

            throw new NotImplementedException("The interpreter for the statement type TimeBlockEnd was not implemented yet.");
        }
    }
}
