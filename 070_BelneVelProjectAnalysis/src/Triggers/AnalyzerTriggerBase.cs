using System;
using BelneVel.ProjectAnalysis.Contracts;

namespace BelneVel.ProjectAnalysis.Triggers
{
    /// <summary>
    /// The base class for triggers that raise their change themselves.
    /// </summary>
    public abstract class AnalyzerTriggerBase : IAnalyzerTrigger, IDisposable
    {
        /// <summary>
        /// Whether the trigger has been disposed.
        /// </summary>
        protected bool disposed;

        /// <summary>
        /// The pending delayed raise, created by the first <see cref="RaiseChangedDelayed"/>.
        /// </summary>
        private Call delayedCall;

        /// <inheritdoc />
        public event EventHandler<TriggerEventArgs> Changed;

        /// <inheritdoc />
        public abstract string Name { get; }

        /// <summary>
        /// Raises the change event of the trigger.
        /// </summary>
        public void RaiseChanged()
        {
            this.Changed?.Invoke(this, new TriggerEventArgs(this.Name));
        }

        /// <summary>
        /// Raises the change event once the delay has passed; a further request within the delay
        /// starts the delay again, so a burst of changes ends in one raise.
        /// </summary>
        /// <param name="milliseconds">The delay in milliseconds.</param>
        protected void RaiseChangedDelayed(int milliseconds)
        {
            if (this.delayedCall == null)
            {
                this.delayedCall = new Call(this.RaiseChanged);
                this.delayedCall.After(milliseconds);
            }
            else
            {
                this.delayedCall.Reset();
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Detaches the trigger from what it observes.
        /// </summary>
        /// <param name="disposing"><c>True</c> if disposing; <c>false</c> otherwise.</param>
        protected virtual void Dispose(bool disposing)
        {
            this.disposed = true;
        }
    }
}
