/*
 * A stopwatch for calculated time. Every reading comes from the supplied provider, and an interval
 * is the difference between two provider readings, taken part by part. Time adds up across
 * Start/Stop pairs until Reset or Restart clears it.
 */
namespace LanviTix.ProgrammingCore.Debugging.Timers
{
    using System;

    public class CalculatedTimeStopwatch
    {
        private readonly Func<CalculatedTimeSpan> calculatedTimeProvider;

        private CalculatedTimeSpan elapsed;
        private CalculatedTimeSpan startTimeStamp;

        public CalculatedTimeStopwatch(Func<CalculatedTimeSpan> calculatedTimeProvider)
        {
            this.calculatedTimeProvider = calculatedTimeProvider ?? throw new ArgumentNullException(nameof(calculatedTimeProvider));
            this.Reset();
        }

        public bool IsRunning { get; private set; }

        public CalculatedTimeSpan Elapsed
        {
            get
            {
                // While running, the time since the last Start is added to a local copy only, so
                // reading Elapsed never changes the stored state.
                CalculatedTimeSpan time = this.elapsed;
                if (this.IsRunning)
                {
                    CalculatedTimeSpan span = this.GetTimestamp() - this.startTimeStamp;
                    time += span;
                }

                return time;
            }
        }

        public void Start()
        {
            if (this.IsRunning)
            {
                return;
            }

            this.startTimeStamp = this.GetTimestamp();
            this.IsRunning = true;
        }

        public void Stop()
        {
            if (!this.IsRunning)
            {
                return;
            }

            this.elapsed += this.GetTimestamp() - this.startTimeStamp;
            this.IsRunning = false;

            // If the provider's readings made the accumulated Total negative, it is reset to zero.
            // Only Total is checked, so single parts may stay negative while Total is at least
            // zero.
            if (this.elapsed.Total >= TimeSpan.Zero)
            {
                return;
            }

            this.elapsed = CalculatedTimeSpan.Zero;
        }

        public void Reset()
        {
            this.elapsed = CalculatedTimeSpan.Zero;
            this.IsRunning = false;
            this.startTimeStamp = CalculatedTimeSpan.Zero;
        }

        /// <summary>
        /// Unlike Start, this drops the accumulated time even when the stopwatch is already
        /// running.
        /// </summary>
        public void Restart()
        {
            this.elapsed = CalculatedTimeSpan.Zero;
            this.startTimeStamp = this.GetTimestamp();
            this.IsRunning = true;
        }

        private CalculatedTimeSpan GetTimestamp()
        {
            return this.calculatedTimeProvider.Invoke();
        }
    }
}
