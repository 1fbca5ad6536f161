using System;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    /// <summary>
    /// Placeholder interpreter for IKrlConfirm statements; it carries no StatementType attribute
    /// and cannot process anything.
    /// </summary>
    internal class ConfirmInterpreter : StatementInterpreter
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
            if (!(step.Statement is IKrlConfirm))
            {
                throw new ArgumentException("Statement must be of type IKrlConfirm.");
            }

            // Every confirm statement that passes the type check fails here, so programs
            // containing one cannot run.
            throw new NotImplementedException("The interpreter for the statement type IKrlConfirm was not implemented yet.");
        }
    }
}
