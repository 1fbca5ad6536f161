/*
 * Base for classes that build a chain of merge states from an IContainer. Every created step is
 * kept on a stack so that all of them are disposed together when the manager is disposed. Steps
 * are disposed in reverse order of creation, each one through Disposer, which defaults to the
 * manager's own DisposeStep.
 */
namespace BelneVel.MergeComponent.Workflow
{
    using System;
    using System.Collections.Generic;
    using JetBrains.Annotations;
    using BelneVel.CoreUtil.DependencyInjection;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.Merge.Workflow;

    internal abstract class MergeStateManager : IDisposable, IMergeStepDisposer
    {
        [NotNull]
        private readonly Stack<IMergeStep> steps = new Stack<IMergeStep>();

        /// <summary>
        /// The container used to create steps and transitions
        /// </summary>
        protected readonly IContainer Container;

        private bool disposed;

        /// <summary>
        /// When this is null, the Disposer property falls back to this instance.
        /// </summary>
        private IMergeStepDisposer disposer;

        protected MergeStateManager([NotNull] IContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            this.Container = container;
        }

        public abstract IMergeState GetInitialState();

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void DisposeStep([NotNull] IMergeStep step)
        {
            if (step == null)
            {
                throw new ArgumentNullException("step");
            }

            try
            {
                // An exception from one step is logged and swallowed, so the remaining steps on
                // the stack are still disposed.
                step.Dispose();
            }
            catch (Exception e)
            {
                DebugLogger.WriteError(e);
            }
        }

        internal IMergeStepDisposer Disposer
        {
            get
            {
                return this.disposer ?? this;
            }

            set
            {
                this.disposer = value;
            }
        }

        internal Stack<IMergeStep> Steps
        {
            get
            {
                return this.steps;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Pops until the stack is empty, so the last step pushed is disposed first and
                    // a later call finds nothing left.
                    while (this.steps.Count > 0)
                    {
                        var step = this.steps.Pop();
                        this.Disposer.DisposeStep(step);
                    }
                }
            }

            // Set even when disposing is false, so a later Dispose call will not dispose the
            // steps.
            this.disposed = true;
        }
    }
}
