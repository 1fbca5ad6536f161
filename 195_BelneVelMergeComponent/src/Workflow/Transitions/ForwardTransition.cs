/*
 * Standard forward move. It finishes the current step, then initializes the following step with
 * the Finish result and activates it. Cancellation is forbidden during both phases. When a
 * localized error occurs, the workflow lands on an error state from which the user can only step
 * back.
 */
namespace BelneVel.MergeComponent.Workflow.Transitions
{
    using System.Threading.Tasks;
    using JetBrains.Annotations;
    using BelneVel.Merge.Workflow;
    using BelneVel.MergeComponent.ViewModel;
    using BelneVel.Merge;

    /// <summary>
    /// Merge forward transition
    /// </summary>
    internal class ForwardTransition : TransitionBase
    {
        [NotNull]
        private readonly ICancelationHandler cancelationHandler;

        public ForwardTransition([NotNull] ICancelationHandler cancelationHandler)
        {
            if (cancelationHandler == null)
            {
                throw new System.ArgumentNullException("cancelationHandler");
            }

            this.cancelationHandler = cancelationHandler;
        }

        public override bool CanExecute(IMergeState state)
        {
            // Requires a Next state in addition to the base check that the current step can
            // finish.
            return base.CanExecute(state) && state.Next != null;
        }

        protected override async Task<IMergeState> ExecuteOverride(IMergeState state)
        {
            object result;
            try
            {
                this.cancelationHandler.ForbidCancelation();
                // This result becomes the Initialize parameter of the following step.
                result = await state.Step.Finish();
            }
            finally
            {
                this.cancelationHandler.AllowCancelation();
            }

            // Cancellation was requested after Finish: the workflow still moves to Next, but that
            // step is neither initialized nor activated.
            if (this.cancelationHandler.IsCanceled())
            {
                return state.Next;
            }

            var followingStep = state.Next.Step;
            if (followingStep != null)
            {
                try
                {
                    this.cancelationHandler.ForbidCancelation();
                    // Initialize runs before Activate, so the step has its input before it becomes
                    // active.
                    await followingStep.Initialize(result);
                    await followingStep.Activate();
                }
                finally
                {
                    this.cancelationHandler.AllowCancelation();
                }
            }

            return state.Next;
        }

        /// <summary>
        /// Called when [exception occured].
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="exception">The exception.</param>
        /// <returns>An merge state that contains error step.</returns>
        protected override IMergeState OnError(IMergeState state, ILocalizedException exception)
        {
            // Replaces the base error state. This one links back to the failing state through
            // ActivatePreviousTransition, which reactivates that state without discarding it. It
            // has no Forward transition, so going back is the only way on.
            return new MergeState(new DefaultErrorStep(exception.Message))
                   {
                       Next = null,
                       Previous = state,
                       Forward = null,
                       Backward = new ActivatePreviousTransition()
                   };
        }
    }
}
