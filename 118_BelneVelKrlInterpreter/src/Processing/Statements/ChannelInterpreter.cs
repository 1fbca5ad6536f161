using System;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    /// <summary>
    /// Placeholder interpreter for IKrlChannel statements; it carries no StatementType attribute
    /// here, so nothing in this code maps statements to it.
    /// </summary>
    internal class ChannelInterpreter : StatementInterpreter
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
            if (!(step.Statement is IKrlChannel))
            {
                throw new ArgumentException("Statement must be of type IKrlChannel.");
            }

            // Any valid channel statement ends here, so reaching one at runtime always aborts
            // interpretation.
            throw new NotImplementedException("The interpreter for the statement type IKrlChannel was not implemented yet.");
        }
    }
}
