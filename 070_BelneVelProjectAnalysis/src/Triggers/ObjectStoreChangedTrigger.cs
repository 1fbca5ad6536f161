using System;
using System.ComponentModel;
using System.Windows.Threading;
using Syritia.ObjectStore;
using BelneVel.TransformationService;

namespace BelneVel.ProjectAnalysis.Triggers
{
    /// <summary>
    /// Trigger that will raise trigger change tests on object store changed.
    /// </summary>
    public class ObjectStoreChangedTrigger : AnalyzerTriggerBase
    {
        /// <summary>
        /// The delay timer.
        /// </summary>
        private readonly DispatcherTimer delayTimer;

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectStoreChangedTrigger"/> class.
        /// </summary>
        /// <param name="objectStore">The object store to observe.</param>
        /// <param name="transformation">The transformation service.</param>
        public ObjectStoreChangedTrigger(IObjectStore objectStore, ITransformationService transformation)
        {
            // IsEnabled starts the timer at once, so one change is raised about 300 ms after
            // construction even with no store change.
            this.delayTimer = new DispatcherTimer(DispatcherPriority.Background)
            {
                Interval = TimeSpan.FromMilliseconds(300),
                IsEnabled = true
            };

            // The transformation service is used without a null check, so it must be non-null,
            // unlike objectStore.
            transformation.ProgressChanged += this.OnProgressChanged;
            // Attaching Tick after enabling is fine, because the tick cannot run before this
            // constructor returns on the same thread.
            this.delayTimer.Tick += this.OnDelayTimerElapsed;

            if (objectStore != null)
            {
                objectStore.ObjectStoreChanged += this.OnObjectStoreChanged;
            }
        }

        /// <summary>
        /// Gets the name of the trigger.
        /// </summary>
        public override string Name => "ObjectStoreChanged";

        /// <summary>
        /// Gets a value indicating whether the events should be suppressed.
        /// </summary>
        public bool SuppressEvents { get; private set; }

        /// <summary>
        /// Will raise the change event as soon as the delay has been elapsed.
        /// </summary>
        /// <param name="sender">The trigger.</param>
        /// <param name="eventArgs">The elapsed argument.</param>
        private void OnDelayTimerElapsed(object sender, EventArgs eventArgs)
        {
            // raise change event
            this.delayTimer.Stop();

            // This runs on the dispatcher thread at Background priority.
            this.RaiseChanged();
        }

        /// <summary>
        /// Called when the <see cref="IObjectStore"/> has been changed.
        /// </summary>
        /// <param name="sender">The object store.</param>
        /// <param name="objectStoreChangeEventArgs">The event arguments.</param>
        private void OnObjectStoreChanged(object sender, ObjectStoreChangeEventArgs objectStoreChangeEventArgs)
        {
            // While a transformation runs, store changes do not restart the timer; a timer that is
            // already running still fires.
            if (this.SuppressEvents)
            {
                return;
            }

            // Stop then Start restarts the 300 ms delay: changes every 100 ms for one second raise
            // once, about 300 ms after the last.
            this.delayTimer.Stop();
            this.delayTimer.Start();
        }

        /// <summary>
        /// Called when the transformation progress has been changed.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Only 0 and 100 change the flag; progress values in between leave it as it is.
            if (e.ProgressPercentage == 0)
            {
                this.SuppressEvents = true;
            }

            if (e.ProgressPercentage == 100)
            {
                // The flag is cleared before the manual call, which would otherwise return early.
                // The handler does not read its arguments, so nulls are accepted.
                this.SuppressEvents = false;

                // as this will not raise an event of its own we need to manually inform about the change.
                this.OnObjectStoreChanged(null, null);
            }
        }
    }
}
