/*
 * Finishes the execution step and moves to its Next state. The result of Finish is not passed on,
 * and the next step is activated but not initialized.
 */
namespace BelneVel.MergeComponent.Workflow.Transitions
{
    using System.Threading.Tasks;
    using JetBrains.Annotations;
    using BelneVel.Merge;
    using BelneVel.Merge.Workflow;

    /// <summary>
    /// Executes specified merge context and moves to the next step.
    /// </summary>
    internal class ExecuteContextTransition : TransitionBase
    {
        [NotNull]
        private readonly ICancelationHandler cancelationHandler;

        public ExecuteContextTransition([NotNull] ICancelationHandler cancelationHandler)
        {
            if (cancelationHandler == null)
            {
                throw new System.ArgumentNullException("cancelationHandler");
            }

            this.cancelationHandler = cancelationHandler;
        }

        public override bool CanExecute(IMergeState state)
        {
            // Requires a Next state in addition to the base check that the step can finish.
            return base.CanExecute(state) && state.Next != null;
        }

        protected override async Task<IMergeState> ExecuteOverride(IMergeState state)
        {
            var next = state.Next;
            try
            {
                // Cancellation is forbidden while Finish runs and allowed again even if Finish
                // throws.
                this.cancelationHandler.ForbidCancelation();
                await state.Step.Finish();
            }
            finally
            {
                this.cancelationHandler.AllowCancelation();
            }
            
            try
            {
                // If cancellation was requested after Finish, the next state is still returned but
                // its step is not activated.
                if (!this.cancelationHandler.IsCanceled())
                {
                    this.cancelationHandler.ForbidCancelation();
                    await next.Step.Activate();
                }
            }
            finally
            {
                this.cancelationHandler.AllowCancelation();
            }

            return next;
        }
    }
}
