/*
 * One node of the workflow chain: a step, links to the neighbouring states, and the transitions
 * used to leave this node. The Next and Previous links are set by whoever builds the chain. The
 * transition decides which state is actually returned, which can be a state other than Next, such
 * as an error state built by a transition's OnError.
 */
namespace BelneVel.MergeComponent.Workflow
{
    using System;
    using System.Diagnostics;
    using System.Threading.Tasks;
    using JetBrains.Annotations;
    using BelneVel.Merge.Workflow;
    using BelneVel.MergeComponent.Contracts;

    [DebuggerDisplay("{" + nameof(Step) + "}")]
    public class MergeState : IMergeState
    {
        internal const string BackwardNotPossible =
            "Backward transition can not be executed. Use CanMovePrevious Method to check if the execution is possible.";

        internal const string BackwardNotSpecified = "Backward transition is null";

        internal const string ForwardNotPossible =
            "Forward transition can not be executed. Use CanMoveNext Method to check if the execution is possible.";

        internal const string ForwardNotSpecified = "Forward transition is null";

        public MergeState([NotNull] IMergeStep step)
        {
            if (step == null)
            {
                throw new ArgumentNullException("step");
            }

            this.Step = step;
        }

        public IStateTransition Backward { get; set; }

        public IStateTransition Forward { get; set; }

        public IMergeState Next { get; set; }

        public IMergeState Previous { get; set; }

        public IMergeStep Step { get; }

        /// <summary>
        /// Returns false when no Forward transition is set, as on the error state that
        /// ForwardTransition.OnError creates.
        /// </summary>
        public bool CanMoveNext()
        {
            return this.Forward != null && this.Forward.CanExecute(this);
        }

        public bool CanMovePrevious()
        {
            return this.Backward != null && this.Backward.CanExecute(this);
        }

        /// <summary>
        /// Checks the same conditions as CanMoveNext but throws instead of returning false. The
        /// result comes from the transition, not directly from Next.
        /// </summary>
        public async Task<IMergeState> MoveNextAsync()
        {
            if (this.Forward == null)
            {
                throw new InvalidOperationException(ForwardNotSpecified);
            }

            if (!this.Forward.CanExecute(this))
            {
                throw new InvalidOperationException(ForwardNotPossible);
            }

            return await this.Forward.Execute(this);
        }

        /// <summary>
        /// Mirrors MoveNextAsync using Backward; a state built with Backward set to null always
        /// throws here.
        /// </summary>
        public async Task<IMergeState> MovePreviousAsync()
        {
            if (this.Backward == null)
            {
                throw new InvalidOperationException(BackwardNotSpecified);
            }

            if (!this.Backward.CanExecute(this))
            {
                throw new InvalidOperationException(BackwardNotPossible);
            }

            return await this.Backward.Execute(this);
        }
    }
}
