using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    /// <summary>
    /// Interprets <see cref="IKrlFold" /> statements
    /// </summary>
    [StatementType(
        typeof(Fold),
        typeof(IKrlFold),
        typeof(FoldEnd),
        typeof(IKrlEndFold))]
    internal class FoldInterpreter : StatementInterpreter
    {
        /// <summary>
        /// Initializes a step in the function stack
        /// </summary>
        /// <param name="step">Step to initialize</param>
        public override void InitializeStep(IMutableInterpreterStep step)
        {
            // FOLD and ENDFOLD markers are stepped through at initialization, so stepping never
            // pauses on them.
            step.SetStepBehavior(StepBehavior.StepThroughOnInit);
        }

        /// <summary>
        /// Process the specified statement
        /// </summary>
        /// <param name="step">Current step of interpretation</param>
        /// <param name="context">Context of interpretation</param>
        /// <returns>Completion state of statement processing</returns>
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            // The check uses the concrete FoldEnd type, so an IKrlEndFold of another class is
            // rejected even though the attribute registers that interface.
            if (!(step.Statement is IKrlFold || step.Statement is FoldEnd))
            {
                throw new ArgumentException("Statement must be a FOLD or a ENDFOLD");
            }
            return StatementProcessResult.CompletelyProcessed;
        }
    }
}
