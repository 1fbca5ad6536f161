/*
 * Common frame for state transitions. Execute rejects a null state, runs the subclass's
 * ExecuteOverride, and turns exceptions implementing ILocalizedException into the error state from
 * OnError. Any other exception is logged and rethrown. By default a transition is possible only
 * when the state has a step that reports CanFinish.
 */
namespace BelneVel.MergeComponent.Workflow.Transitions
{
    using System;
    using System.Threading.Tasks;
    using JetBrains.Annotations;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.Merge;
    using BelneVel.Merge.Workflow;
    using BelneVel.MergeComponent.Contracts;
    using BelneVel.MergeComponent.ViewModel;

    internal abstract class TransitionBase : IStateTransition
    {
        public async Task<IMergeState> Execute([NotNull] IMergeState state)
        {
            if (state == null)
            {
                throw new ArgumentNullException("state");
            }

            try
            {
                return await this.ExecuteOverride(state);
            }
            catch (Exception e) when (e is ILocalizedException)
            {
                DebugLogger.WriteError(e);
                return this.OnError(state, (ILocalizedException)e);
            }
            catch (Exception e)
            {
                DebugLogger.WriteError(e);
                throw;
            }
        }

        public virtual bool CanExecute(IMergeState state)
        {
            // Returns false for a null state as well as for a state whose step is null.
            if (state?.Step == null)
            {
                return false;
            }

            return state.Step.CanFinish();
        }

        protected abstract Task<IMergeState> ExecuteOverride(IMergeState state);

        /// <summary>
        /// Called when [exception occured].
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="exception">The exception.</param>
        protected virtual IMergeState OnError(IMergeState state, ILocalizedException exception)
        {
            // The default error state keeps the failing state's Next and Forward, so moving on
            // from it uses the same forward route. It has no Backward transition, so the user
            // cannot go back from it.
            return new MergeState(new DefaultErrorStep(exception.Message))
            {
                Next = state.Next,
                Forward = state.Forward
            };
        }
    }
}
