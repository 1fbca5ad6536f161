/*
 * Wraps an interpreter's debug call stack as a list of InterpreterStep wrappers whose paths and
 * line numbers are resolved against the model. The source stack's Changed and MotionStepChanged
 * events are merged and sampled every 75 ms. Each sample rebuilds the step list and motion step
 * through Refresh, then raises Changed. CreateSnapshot builds a separate, fixed copy straight from
 * the source stack. Dispose ends the event subscription.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter.Stacks;
using IInterpreterStep = BelneVel.KrlController.Core.IInterpreterStep;
using ICallStack = BelneVel.KrlController.Core.ICallStack;

namespace BelneVel.KrlController
{
    /// <summary>
    ///     Stack of all steps that are executed in the callstack.
    /// </summary>
    internal class CallStack : ICallStack, ICallStackSnapshotProvider
    {
        /// <summary>
        /// Holds the Rx subscription; disposing it detaches the handlers that FromEventPattern
        /// attached to the source call stack.
        /// </summary>
        private readonly IDisposable changeSubscription;
        private readonly IKrlModel model;
        private readonly IDebugCallStack originalCallStack;
        private readonly KrlControllerBase ownerController;

        private bool disposed;

        /// <summary>
        /// Replaced by a new list on each refresh instead of being changed in place, so an
        /// enumerator obtained earlier keeps walking the old list.
        /// </summary>
        private List<InterpreterStep> steps;

        /// <summary>
        ///     Initializes a new instance of the <see cref="CallStack" /> class.
        /// </summary>
        public CallStack(IInterpreter interpreter, IKrlModel model, IDebugCallStack originalCallStack,
            KrlControllerBase ownerController)
        {
            this.model = model;
            this.originalCallStack = originalCallStack;
            this.ownerController = ownerController;

            Interpreter = interpreter;

            // Both event streams are mapped to a null object so they have the same element type
            // and can be merged.
            var callStackChanged = Observable.FromEventPattern<DebugCallStackChangedEventArgs>(
                    h => originalCallStack.Changed += h, h => originalCallStack.Changed -= h)
                .Select(_ => default(object));

            var motionStepChanged = Observable.FromEventPattern(
                    h => originalCallStack.MotionStepChanged += h,
                    h => originalCallStack.MotionStepChanged -= h)
                .Select(_ => default(object));

            // Sample emits at most one value per 75 ms window, the latest, and only if an event
            // arrived in that window, so a burst of changes becomes one OnChanged call, which may
            // run on a different thread from the one that raised the event.
            changeSubscription = Observable.Merge(callStackChanged, motionStepChanged)
                .Sample(TimeSpan.FromMilliseconds(75))
                .Subscribe(_ => OnChanged());

            steps = new List<InterpreterStep>();
            MotionStep = null;

            // Populates steps and MotionStep at once, so the stack is usable before the first
            // sampled change.
            Refresh();
        }

        /// <summary>
        ///     Called when current IP has changed.
        /// </summary>
        public event EventHandler Changed;

        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <inheritdoc />
        public IEnumerator<IInterpreterStep> GetEnumerator()
        {
            return steps.GetEnumerator();
        }

        /// <inheritdoc />
        public IInterpreter Interpreter { get; }

        /// <inheritdoc />
        public int Count => steps.Count;

        /// <inheritdoc />
        public IInterpreterStep this[int index] => steps[index];

        /// <inheritdoc />
        public IInterpreterStep CurrentStep => steps.LastOrDefault();

        /// <inheritdoc />
        public IInterpreterStep MotionStep { get; private set; }

        /// <inheritdoc />
        public ICallStackSnapshot CreateSnapshot()
        {
            // Wraps the source stack directly instead of copying steps, so the snapshot reflects
            // the source at call time even when a sampled refresh is still pending; the current
            // count is only a capacity hint.
            var theSteps = new List<IInterpreterStep>(steps.Count);
            theSteps.AddRange(originalCallStack.Select(s => new InterpreterStep(s, model, LineNumberBehavior)));
            // Unlike Refresh, a snapshot keeps a null motion step when the source has none instead
            // of falling back to the current step.
            IInterpreterStep theMotionStep = originalCallStack.MotionStep != null
                ? new InterpreterStep(originalCallStack.MotionStep, model, LineNumberBehavior)
                : null;
            return new Snapshot(theSteps, theMotionStep);
        }

        private sealed class Snapshot : ICallStackSnapshot
        {
            public Snapshot(IList<IInterpreterStep> steps, IInterpreterStep motionStep)
            {
                Steps = steps;
                MotionStep = motionStep;
                // Fixed at construction as the last step, or null for an empty list.
                CurrentStep = steps.LastOrDefault();
            }

            public IInterpreterStep CurrentStep { get; }

            public IInterpreterStep MotionStep { get; }

            public IList<IInterpreterStep> Steps { get; }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        public LineNumberBehavior LineNumberBehavior => ownerController.LineNumberBehavior;

        /// <summary>
        ///     Requests to update the call stack on UI and raises the <see cref="Changed" /> event.
        /// </summary>
        public void ForceUpdate()
        {
            OnChanged();
        }

        /// <summary>
        ///     Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        ///     A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format("Count: {0}, CurrentStep: {1}, MotionStep: {2}", Count, CurrentStep, MotionStep);
        }

        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        ///     <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only
        ///     unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Releases the subscription only on the first call; disposed is set either way, so
            // repeated calls do nothing.
            if (!disposed & disposing)
            {
                changeSubscription.Dispose();
            }

            disposed = true;
        }

        /// <summary>
        /// Refresh runs before Changed is raised, so handlers read the rebuilt steps.
        /// </summary>
        private void OnChanged()
        {
            Refresh();
            Changed?.Invoke(this, EventArgs.Empty);
        }

        private void Refresh()
        {
            var newSteps = new List<InterpreterStep>(steps.Count);
            newSteps.AddRange(originalCallStack.Select(s => new InterpreterStep(s, model, LineNumberBehavior)));
            steps = newSteps;

            // Without a source motion step, the last wrapped step is used instead, which is null
            // when the stack is empty.
            MotionStep = originalCallStack.MotionStep != null
                ? new InterpreterStep(originalCallStack.MotionStep, model, LineNumberBehavior)
                : CurrentStep;
        }
    }
}
