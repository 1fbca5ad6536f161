using System;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    /// <summary>
    /// Interprets <see cref="IKrlExternalProgram" /> statements
    /// </summary>
    [StatementType(
        typeof(Krl2.ObjectModel.Ext),
        typeof(IKrlExternalProgram))]
    internal class ExtInterpreter : StatementInterpreter
    {
        /// <summary>
        /// Process the specified statement
        /// </summary>
        /// <param name="step">Current step of interpretation</param>
        /// <param name="context">Context of interpretation</param>
        /// <returns>Completion state of statement processing</returns>
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            // An external program declaration has no runtime effect beyond this type check.
            if (!(step.Statement is IKrlExternalProgram))
            {
                throw new ArgumentException("Statement must be of type IKrlExternalProgram.");
            }
            return StatementProcessResult.CompletelyProcessed;
        }
    }
}
