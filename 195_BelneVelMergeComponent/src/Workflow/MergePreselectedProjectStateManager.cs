/*
 * Builds the same state chain as the full merge without the source selection state: controller
 * preparation, merge context selection, then merge context execution. The chain is created from
 * the container on the first GetInitialState call and cached. Every step is pushed onto Steps for
 * disposal. After execution, the chain loops back to a second selection state that reuses the same
 * selection step.
 */
namespace BelneVel.MergeComponent.Workflow
{
    using JetBrains.Annotations;
    using BelneVel.CoreUtil.DependencyInjection;
    using BelneVel.MergeComponent.ViewModel;
    using BelneVel.MergeComponent.Workflow.Transitions;

    /// <summary>
    /// State manager for a merge that starts with an already selected project.
    /// </summary>
    internal class MergePreselectedProjectStateManager : MergeStateManager
    {
        private MergeState initialState;

        public MergePreselectedProjectStateManager([NotNull] IContainer container)
            : base(container)
        {
        }

        public override IMergeState GetInitialState()
        {
            if (initialState == null)
            {
                // Later calls return the cached chain, so no step is created or pushed twice.
                initialState = CreateInitialMergeState();
            }

            return initialState;
        }

        private MergeState CreateInitialMergeState()
        {
            var backward = Container.Create<BackwardTransition>();
            var forward = Container.Create<ForwardTransition>();

            // Controller preparation is the first state here, and it has no Backward transition,
            // so the workflow cannot move back from it.
            initialState = new MergeState(Container.Create<ControllerPreparationStep>())
                        { Backward = null, Forward = forward };
            Steps.Push(initialState.Step);

            var mergeContextSelectionStep = Container.Create<MergeContextSelectionStep>();
            var mergeSelectionState = new MergeState(mergeContextSelectionStep) { Backward = backward, Forward = forward };
            Steps.Push(mergeSelectionState.Step);

            var mergeContextReviewStep = Container.Create<MergeContextExecutionStep>();
            var mergeReviewState = new MergeState(mergeContextReviewStep)
                               {
                                   Forward = Container.Create<ExecuteContextTransition>(),
                                   Backward = backward
                               };
            Steps.Push(mergeReviewState.Step);

            initialState.Next = mergeSelectionState;

            mergeSelectionState.Previous = initialState;
            mergeSelectionState.Next = mergeReviewState;

            mergeReviewState.Previous = mergeSelectionState;
            // This extra state reuses mergeContextSelectionStep, so it is not pushed again. Its
            // Previous returns to the initial controller preparation state, and its Next goes back
            // to execution.
            mergeReviewState.Next = new MergeState(mergeContextSelectionStep)
                                     {
                                         Backward = backward,
                                         Forward = forward,
                                         Next = mergeReviewState,
                                         Previous = initialState
                                     };

            return initialState;
        }
    }
}
