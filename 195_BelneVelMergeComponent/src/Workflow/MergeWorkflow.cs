/*
 * Walks a chain of IMergeState objects, holds the current state, and reports step changes through
 * two events. Initialize is called first: it initializes and activates the first step and raises
 * StepChanged with a null original step. Each move raises StepChanging once, then follows
 * transitions until it reaches a step that needs user interaction or no further move is possible.
 * StepChanged is raised at the end only if the step differs from the one the move started on.
 */
namespace BelneVel.MergeComponent.Workflow
{
    using System;
    using System.Threading.Tasks;
    using JetBrains.Annotations;
    using BelneVel.Merge.Workflow;

    /// <summary>
    /// Implements base transition workflow that outputs work as a simple state chain. State transitions are processed one at time.
    /// </summary>
    internal class MergeWorkflow : IMergeWorkflow
    {
        internal const string CannotMoveNext = "Cannot move to next step.";

        internal const string CannotMovePrevious = "Cannot move to previous step.";

        public MergeWorkflow([NotNull] IMergeState initialState)
        {
            if (initialState == null)
            {
                throw new ArgumentNullException("initialState");
            }

            this.CurrentState = initialState;
        }

        public event EventHandler<StepChangedEventArgs> StepChanged;

        public event EventHandler StepChanging;

        /// <summary>
        /// Moves to next step.
        /// </summary>
        public async Task MoveNextAsync()
        {
            // Throws rather than doing nothing, so callers check CanMoveNext first.
            if (!this.CanMoveNext())
            {
                throw new InvalidOperationException(CannotMoveNext);
            }

            this.RaiseStepChanging();
            // Kept so the finally block can decide whether StepChanged is raised.
            var originalStep = this.CurrentState.Step;

            try
            {
                do
                {
                    // Steps that report that no interaction is required are passed through without
                    // being shown. Example: execution leads to the repeated selection state; if
                    // that step needs no interaction and can finish, the loop goes straight on to
                    // execution again.
                    this.CurrentState = await this.CurrentState.MoveNextAsync();
                }
                while (this.CanMoveNext() && !this.CurrentState.Step.IsInteractionRequired());
            }
            finally
            {
                // Runs even when a transition throws, so listeners learn of a step reached before
                // the failure. Object.Equals compares step instances, so ending on the starting
                // step raises no StepChanged.
                var currentStep = this.CurrentState.Step;
                if (!Object.Equals(currentStep, originalStep))
                {
                    this.RaiseStepChanged(originalStep, currentStep);
                }
            }
        }

        public async Task MovePreviousAsync()
        {
            if (!this.CanMovePrevious())
            {
                throw new InvalidOperationException(CannotMovePrevious);
            }

            this.RaiseStepChanging();
            var originalStep = this.CurrentState.Step;

            try
            {
                do
                {
                    // Same skipping rule as MoveNextAsync, applied to backward moves.
                    this.CurrentState = await this.CurrentState.MovePreviousAsync();
                }
                while (this.CanMovePrevious() && !this.CurrentState.Step.IsInteractionRequired());
            }
            finally
            {
                var currentStep = this.CurrentState.Step;
                if (!Object.Equals(currentStep, originalStep))
                {
                    this.RaiseStepChanged(originalStep, currentStep);
                }
            }
        }

        /// <summary>
        /// Gets the current step.
        /// </summary>
        /// <value>The current step.</value>
        public IMergeStep CurrentStep => this.CurrentState.Step;

        public bool CanMoveNext()
        {
            // CurrentState has an internal setter, so this guard covers a null set from outside.
            if (this.CurrentState == null)
            {
                return false;
            }

            return this.CurrentState.CanMoveNext();
        }

        public bool CanMovePrevious()
        {
            if (this.CurrentState == null)
            {
                return false;
            }

            return this.CurrentState.CanMovePrevious();
        }

        /// <summary>
        /// Initializes this workflow and starts the merging.
        /// </summary>
        /// <param name="forceStart">Perform first transition if possible to move on next state.</param>
        /// <param name="parameter">A specific data that are needed in a first data exchange step.</param>
        public async Task Initialize(Object parameter, Boolean forceStart)
        {
            // Only the first step receives parameter this way; later steps get the previous step's
            // Finish result through ForwardTransition.
            await this.CurrentState.Step.Initialize(parameter);

            await this.CurrentState.Step.Activate();
            this.RaiseStepChanged(null, this.CurrentState.Step);

            // With forceStart, the first step is finished right away when possible, and
            // MoveNextAsync may then skip further steps that need no interaction.
            if (forceStart && this.CanMoveNext())
            {
                await this.MoveNextAsync();
            }
        }

        internal IMergeState CurrentState { get; set; }

        protected virtual void RaiseStepChanged(IMergeStep originalStep, IMergeStep currentStep)
        {
            this.StepChanged?.Invoke(this, new StepChangedEventArgs(originalStep, currentStep));
        }

        protected virtual void RaiseStepChanging()
        {
            this.StepChanging?.Invoke(this, EventArgs.Empty);
        }
    }
}
