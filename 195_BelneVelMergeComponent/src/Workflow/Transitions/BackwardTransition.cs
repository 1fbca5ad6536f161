/*
 * Standard backward move: the previous step is activated before the current one is discarded, and
 * the previous state is returned. CanExecute only requires a Previous link, not CanFinish on the
 * current step.
 */
namespace BelneVel.MergeComponent.Workflow.Transitions
{
    using System.Threading.Tasks;
    using BelneVel.Merge.Workflow;

    internal class BackwardTransition : TransitionBase
    {
        public override bool CanExecute(IMergeState state)
        {
            return state?.Previous != null;
        }

        protected override async Task<IMergeState> ExecuteOverride(IMergeState state)
        {
            var previous = state.Previous;

            // Activate the previous step
            await previous.Step.Activate();

            // Discard this step
            await state.Step.Discard();

            return previous;
        }
    }
}
