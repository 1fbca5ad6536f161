using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    /// <summary>
    /// Interprets <see cref="IKrlEnd"/> statements
    /// </summary>
    [StatementType(
        typeof(Krl2.ObjectModel.End),
        typeof(IKrlEnd))]
    internal class EndInterpreter : StatementInterpreter
    {
        /// <summary>
        /// Process the specified statement
        /// </summary>
        /// <param name="step">Current step of interpretation</param>
        /// <param name="context">Context of interpretation</param>
        /// <returns>Completion state of statement processing</returns>
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            // Both calls use null-conditional access, so a null context still completes the
            // statement.
            context?.RemoveLocalInterrupts(step.DeactivateAdvanceRunStop);
            // Local interrupts are removed before default motion resumes.
            context?.ResumesDefaultMotionIfNecessary();
            return StatementProcessResult.CompletelyProcessed;
        }
    }
}
