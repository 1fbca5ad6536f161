/*
 * Builds the state chain for a merge that begins by choosing the merge source. The chain runs
 * source selection, controller preparation, merge context selection, then merge context execution.
 * Each step is created from the container and pushed onto Steps, so disposing the manager disposes
 * it. The chain is built on the first GetInitialState call and reused afterwards. One
 * BackwardTransition instance and one ForwardTransition instance are shared by the states; the
 * execution state alone moves forward with ExecuteContextTransition.
 */
namespace BelneVel.MergeComponent.Workflow
{
    using JetBrains.Annotations;
    using BelneVel.CoreUtil.DependencyInjection;
    using BelneVel.MergeComponent.ViewModel;
    using BelneVel.MergeComponent.Workflow.Transitions;

    /// <summary>
    /// State manager for a full merge that starts with the selection of the merge source.
    /// </summary>
    internal class FullMergeStateManager : MergeStateManager
    {
        private MergeState initialState;

        public FullMergeStateManager([NotNull] IContainer container)
            : base(container)
        {
        }

        public override IMergeState GetInitialState()
        {
            // Later calls return the same chain, so its steps are created and pushed onto Steps
            // only once.
            if (initialState == null)
            {
                initialState = CreateInitialMergeState();
            }

            return initialState;
        }

        private MergeState CreateInitialMergeState()
        {
            var backward = Container.Create<BackwardTransition>();
            var forward = Container.Create<ForwardTransition>();

        // The first state has no Backward transition, so CanMovePrevious is false on it.
        initialState = new MergeState(Container.Create<MergeSourceSelectionStep>())
                        { Backward = null, Forward = forward };
            Steps.Push(initialState.Step);

            var controllerPreparationState = new MergeState(Container.Create<ControllerPreparationStep>())
                                                 { Backward = backward, Forward = forward };
            Steps.Push(controllerPreparationState.Step);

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

            // Next and Previous are wired only after every state exists, because each link points
            // at a neighbour created later or earlier.
            initialState.Next = controllerPreparationState;
            
            controllerPreparationState.Previous = initialState;
            controllerPreparationState.Next = mergeSelectionState;

            mergeSelectionState.Previous = controllerPreparationState;
            mergeSelectionState.Next = mergeReviewState;

            mergeReviewState.Previous = mergeSelectionState;
            // After execution the workflow moves to a second state that wraps the same selection
            // step instance. Its Next is the execution state and its Previous skips back to
            // controller preparation, so further contexts can be selected and executed in a loop.
            // That step is not pushed again, so it is disposed only once.
            mergeReviewState.Next = new MergeState(mergeContextSelectionStep)
                                     {
                                         Backward = backward,
                                         Forward = forward,
                                         Next = mergeReviewState,
                                         Previous = controllerPreparationState
                                     };

            return initialState;
        }
    }
}
