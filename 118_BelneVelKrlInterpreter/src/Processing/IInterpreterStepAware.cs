/*
 * Lets a component bracket a statement step, handing out per-step data at the start and taking it
 * back at the end.
 */
namespace BelneVel.KrlInterpreter.Processing
{
    using BelneVel.KrlInterpreter.Stacks;

    interface IInterpreterStepAware
    {
        /// <summary>
        /// The returned data is passed back to EndInvocation, so the two calls must stay paired for
        /// each step.
        /// </summary>
        IStatementInterpreterData BeginInvocation(IMutableInterpreterStep step, IInterpreterContext context);
        void EndInvocation(IStatementInterpreterData statementInterpreterData);
    }
}
