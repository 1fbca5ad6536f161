using System;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Motion;

namespace BelneVel.KrlController.Extensions
{
    /// <summary>
    /// Helper class for updating the $ON_PATH signal.
    /// </summary>
    internal class OnPathUpdater : IDisposable
    {
        /// <summary>
        /// The signal that is updated.
        /// </summary>
        private readonly IMemoryValue onPathSignal;

        /// <summary>
        /// The interpreter of this instance.
        /// </summary>
        private readonly IKrlInterpreter krlInterpreter;

        /// <summary>
        /// Indicates whether this instance was disposed already.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of <see cref="OnPathUpdater"/>.
        /// </summary>
        /// <param name="krlInterpreter">Interpreter whose $ON_PATH signal is updated.</param>
        public OnPathUpdater(IKrlInterpreter krlInterpreter)
        {
            this.krlInterpreter = krlInterpreter;
            // A global scope without $ON_PATH leaves the signal null, and this instance then does
            // nothing at all.
            this.onPathSignal = krlInterpreter.MemoryManager.GetGlobalScope().TryGet("$ON_PATH", out IMemoryValue onPathSignal)
                ? onPathSignal
                : null;

            if (this.onPathSignal != null)
            {
                // Starts from false so the signal never carries a stale true from before this
                // updater existed.
                this.onPathSignal.SetValue(false, Requesters.Default);
                krlInterpreter.StateChanged += this.OnInterpreterStateChanged;
                krlInterpreter.MotionQueue.TargetReached += this.OnTargetReached;
            }
        }

        /// <summary>
        /// Releases all allocated resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases all allocated <i>managed</i>/<i>unmanaged</i> resources.
        /// </summary>
        /// <param name="disposing">Indicates whether managed resources must be released.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed && disposing)
            {
                if (this.onPathSignal != null)
                {
                    // Leaves the signal false once the interpreter is no longer tracked.
                    this.onPathSignal.SetValue(false, Requesters.Default);
                    this.krlInterpreter.StateChanged -= this.OnInterpreterStateChanged;
                    this.krlInterpreter.MotionQueue.TargetReached -= this.OnTargetReached;
                }
            }

            // Set even when disposing is false, so a later Dispose(true) no longer resets the
            // signal or detaches handlers.
            this.disposed = true;
        }

        /// <summary>
        /// Event handler for { OnTargetReached } event on { KrlInterpreter.MotionQueue }.
        /// The $ON_PATH signal is set when a target was reached.
        /// </summary>
        /// <param name="sender">Sender of the event. (MotionQueue)</param>
        /// <param name="e"></param>
        private void OnTargetReached(object sender, MotionQueueTargetReachedEventArgs e)
        {
            // Only subscribed when the signal exists, so onPathSignal is never null here.
            this.onPathSignal.SetValue(true, Requesters.Default);
        }

        /// <summary>
        /// Event handler for { StateChanged } event on { KrlInterpreter }.
        /// </summary>
        /// <param name="sender">Sender of the event. (KrlInterpreter)</param>
        /// <param name="e"></param>
        private void OnInterpreterStateChanged(object sender, EventArgs e)
        {
            // Only the transition to NotRunning clears the signal; other states keep its last
            // value.
            if (this.krlInterpreter.State == InterpreterExecutionState.NotRunning)
            {
                this.onPathSignal.SetValue(false, Requesters.Default);
            }
        }
    }
}
