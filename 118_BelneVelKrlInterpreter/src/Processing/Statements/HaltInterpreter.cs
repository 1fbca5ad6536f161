using System;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    /// <summary>
    /// Interprets <see cref="IKrlHalt"/> statements
    /// </summary>
    [StatementType(
        typeof(Krl2.ObjectModel.Halt),
        typeof(IKrlHalt))]
    internal class HaltInterpreter : StatementInterpreter
    {
        /// <summary>
        /// Initializes the current step and defines its runtime behavior.
        /// </summary>
        /// <param name="step">The step to initialize.</param>
        public override void InitializeStep(IMutableInterpreterStep step)
        {
            base.InitializeStep(step);
            // The advance run stop is set after the base initialization, so the base cannot
            // override it.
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
            if (!(step.Statement is Krl2.ObjectModel.Halt))
            {
                throw new ArgumentException("Statement must be of type Halt.");
            }
            // Stopping is requested first, and the statement then still counts as completely
            // processed, so a resume continues after the HALT.
            context.Interpreter.StopDueHalt();
            return StatementProcessResult.CompletelyProcessed;
        }
    }
}
