/*
 * Backward transition used by error states. It reactivates the previous state's step and returns
 * that state without discarding the current step, unlike BackwardTransition.
 */
namespace BelneVel.MergeComponent.Workflow.Transitions
{
    using System.Threading.Tasks;
    using BelneVel.Merge.Workflow;

    /// <summary>
    /// Switches state back to the previous state
    /// </summary>
    internal class ActivatePreviousTransition : TransitionBase
    {
        public override bool CanExecute(IMergeState state)
        {
            return state?.Previous != null;
        }

        protected override async Task<IMergeState> ExecuteOverride(IMergeState state)
        {
            await state.Previous.Step.Activate();
            return state.Previous;
        }
    }
}
