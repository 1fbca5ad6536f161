/*
 * Keeps numbered timers, each made of a stored CalculatedTimeSpan and a stopwatch created on first
 * use of its index. Stop adds the stopwatch's reading to the stored value and then resets the
 * stopwatch. Get returns the stored value plus the reading of a running stopwatch. Any int index
 * is accepted, and its first use creates its entries.
 */
namespace LanviTix.ProgrammingCore.Debugging.Timers
{
    using System;
    using System.Collections.Generic;

    internal class CalculatedTimeTimers
    {
        private readonly Func<CalculatedTimeSpan> calculatedTimeProvider;
        private readonly Dictionary<int, CalculatedTimeStopwatch> stopwatches;
        private readonly Dictionary<int, CalculatedTimeSpan> calculatedTimerValues;

        public CalculatedTimeTimers(Func<CalculatedTimeSpan> calculatedTimeProvider)
        {
            // Not checked here. A null provider surfaces as ArgumentNullException when the first
            // stopwatch is created.
            this.calculatedTimeProvider = calculatedTimeProvider;
            this.stopwatches = new Dictionary<int, CalculatedTimeStopwatch>();
            this.calculatedTimerValues = new Dictionary<int, CalculatedTimeSpan>();
        }

        public void Start(int index)
        {
            CalculatedTimeStopwatch stopwatch = this.GetStopwatch(index);
            stopwatch.Start();
        }

        public void Stop(int index)
        {
            CalculatedTimeStopwatch stopwatch = this.GetStopwatch(index);
            stopwatch.Stop();

            // For example, a stored 2s plus a 3s stopwatch reading stores 5s. The stopwatch is
            // then reset so that a later Start does not count those 3s again.
            CalculatedTimeSpan elapsed = (this.calculatedTimerValues.TryGetValue(index, out CalculatedTimeSpan current) ? current : CalculatedTimeSpan.Zero) + stopwatch.Elapsed;
            this.calculatedTimerValues[index] = elapsed;

            stopwatch.Reset();
        }

        /// <summary>
        /// The new value goes into Initial. A running stopwatch is restarted, so time measured
        /// before the Set is not added on top of the new value.
        /// </summary>
        public void Set(int index, TimeSpan value)
        {
            this.calculatedTimerValues[index] = new CalculatedTimeSpan(value);
            CalculatedTimeStopwatch stopwatch = this.GetStopwatch(index);
            if (stopwatch.IsRunning)
            {
                stopwatch.Restart();
            }
            else
            {
                stopwatch.Reset();
            }
        }

        public CalculatedTimeSpan Get(int index)
        {
            // Creates a stopwatch for an index not seen before, even though this is only a read.
            CalculatedTimeStopwatch stopwatch = this.GetStopwatch(index);

            CalculatedTimeSpan time = this.calculatedTimerValues.TryGetValue(index, out CalculatedTimeSpan existing) ? existing : CalculatedTimeSpan.Zero;
            if (!stopwatch.IsRunning)
            {
                return time;
            }

            return time + stopwatch.Elapsed;
        }

        /// <summary>
        /// Drops every stored value and stopwatch, so timers that were running stop counting and
        /// read as zero.
        /// </summary>
        public void Reset()
        {
            this.stopwatches.Clear();
            this.calculatedTimerValues.Clear();
        }

        private CalculatedTimeStopwatch GetStopwatch(int index)
        {
            if (this.stopwatches.TryGetValue(index, out CalculatedTimeStopwatch existing))
            {
                return existing;
            }

            var watch = new CalculatedTimeStopwatch(this.calculatedTimeProvider);
            this.stopwatches.Add(index, watch);

            return watch;
        }
    }
}
