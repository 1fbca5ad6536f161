/*
 * Models one timer as a stored millisecond value plus the time a stopwatch has measured since it
 * was last started, so the reported value keeps growing only while the timer runs. Stop folds the
 * measured time into the stored value, and SetValue replaces it and restarts the measurement.
 */
using System;
using System.Diagnostics;

namespace BelneVel.KrlInterpreter.Timers
{
    internal class InternalTimer
    {
        private readonly Stopwatch stopwatch;
        /// <summary>
        /// Holds the value banked by earlier runs or by SetValue; the stopwatch holds only the time
        /// measured since then.
        /// </summary>
        private int currentMilliseconds;

        public InternalTimer(int krlIndex)
        {
            this.KrlIndex = krlIndex;
            this.currentMilliseconds = 0;
            this.stopwatch = new Stopwatch();
        }

        public int KrlIndex { get; }

        public int GetValue()
        {
            // Rounds to whole milliseconds; e.g. 1234.6 ms elapsed plus a stored 500 gives 1735.
            var additionalMilliseconds = (int)Math.Round(this.stopwatch.Elapsed.TotalMilliseconds, 0);
            return this.currentMilliseconds + additionalMilliseconds;
        }

        public bool IsTimerRunning()
        {
            return this.stopwatch.IsRunning;
        }

        public void SetValue(int newValue)
        {
            if (this.stopwatch.IsRunning)
            {
                this.stopwatch.Restart();
            }
            else
            {
                this.stopwatch.Reset();
            }

            // The stopwatch was zeroed above, so the new value counts from now on without adding
            // the old elapsed time.
            this.currentMilliseconds = newValue;
        }

        public void Start()
        {
            if (this.stopwatch.IsRunning)
            {
                return;
            }

            this.stopwatch.Start();
        }

        public void Stop()
        {
            if (!this.stopwatch.IsRunning)
            {
                return;
            }

            this.stopwatch.Stop();
            this.currentMilliseconds = this.GetValue();
            this.stopwatch.Reset();
        }
    }
}
