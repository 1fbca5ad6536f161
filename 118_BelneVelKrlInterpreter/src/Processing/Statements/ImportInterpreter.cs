using System;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    /// <summary>
    /// Placeholder interpreter for Import statements; it carries no StatementType attribute here.
    /// </summary>
    internal class ImportInterpreter : StatementInterpreter
    {
        /// <summary>
        /// Process the specified statement
        /// </summary>
        /// <param name="step">Current step of interpretation</param>
        /// <param name="context">Context of interpretation</param>
        /// <returns>Completion state of statement processing</returns>
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            // Initial: sanity checks
            if (!(step.Statement is Krl2.ObjectModel.Import))
            {
                throw new ArgumentException("Statement must be of type Import.");
            }

            // Any Import statement that passes the type check aborts interpretation here.
            throw new NotImplementedException("The interpreter for the statement type Import was not implemented yet.");
        }
    }
}
