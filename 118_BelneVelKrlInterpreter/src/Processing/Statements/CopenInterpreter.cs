using System;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    /// <summary>
    /// Placeholder interpreter for Copen statements; only the step initialization does real work.
    /// </summary>
    internal class CopenInterpreter : StatementInterpreter
    {
        /// <summary>
        /// Initializes the current step and defines its runtime behavior.
        /// </summary>
        /// <param name="step">The step to initialize.</param>
        public override void InitializeStep(IMutableInterpreterStep step)
        {
            base.InitializeStep(step);
            // The step is flagged for an advance run stop when it is initialized, before Process
            // is ever called.
            step.SetAdvanceRunStop(true);
        }

        /// <summary>
        /// Process the specified statement
        /// </summary>
        /// <param name="step">Current step of interpretation</param>
        /// <param name="context">Context of interpretation</param>
        /// <returns>Completion state of statement processing</returns>
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            // Initial: sanity checks
            if (!(step.Statement is Copen))
            {
                throw new ArgumentException("Statement must be of type Copen.");
            }

            // Any Copen statement reaching Process aborts interpretation here.
            throw new NotImplementedException("The interpreter for the statement type Copen was not implemented yet.");
        }
    }
}
