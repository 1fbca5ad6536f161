using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    /// <summary>
    /// Interprets a <see cref="IKrlGotoLabel"/> statement
    /// </summary>
    [StatementType(
        typeof(GotoLabel),
        typeof(IKrlGotoLabel))]
    internal class GotoLabelInterpreter : StatementInterpreter
    {
        /// <summary>
        /// Process the specified statement
        /// </summary>
        /// <param name="step">Current step of interpretation</param>
        /// <param name="context">Context of interpretation</param>
        /// <returns>Completion state of statement processing</returns>
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            // A label is only a jump target and does nothing when executed.
            if (!(step.Statement is IKrlGotoLabel))
            {
                throw new ArgumentException("Statement must be of type GotoLabel.");
            }
            return StatementProcessResult.CompletelyProcessed;
        }
    }
}
