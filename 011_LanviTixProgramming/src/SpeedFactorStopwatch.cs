namespace LanviTix.Programming
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// A stopwatch that measures simulated time: the real time that passes is multiplied by the
    /// speed factor in force while it passes.
    /// </summary>
    public class SpeedFactorStopwatch
    {
        private readonly Stopwatch segment = new Stopwatch();

        /// <summary>Simulated ticks of the segments before the current one.</summary>
        private double elapsedTicksBefore;

        public SpeedFactorStopwatch()
        {
            this.SpeedFactor = 1.0;
        }

        /// <summary>Whether the timer behind the stopwatch has a high resolution.</summary>
        public static bool IsHighResolution => Stopwatch.IsHighResolution;

        public bool IsRunning => this.segment.IsRunning;

        public double SpeedFactor { get; private set; }

        public long ElapsedTicks => (long)(this.elapsedTicksBefore + this.segment.Elapsed.Ticks * this.SpeedFactor);

        public TimeSpan Elapsed => TimeSpan.FromTicks(this.ElapsedTicks);

        public long ElapsedMilliseconds => this.ElapsedTicks / TimeSpan.TicksPerMillisecond;

        /// <summary>Starts (or continues) measuring at the speed factor.</summary>
        public void Start(double speedFactor)
        {
            this.UpdateSpeedFactor(speedFactor);
            this.segment.Start();
        }

        public void Stop()
        {
            this.segment.Stop();
        }

        /// <summary>Stops and sets the elapsed time to zero.</summary>
        public void Reset()
        {
            this.segment.Reset();
            this.elapsedTicksBefore = 0;
        }

        /// <summary>Sets the elapsed time to zero and starts measuring at the speed factor.</summary>
        public void Restart(double speedFactor)
        {
            this.Reset();
            this.Start(speedFactor);
        }

        /// <summary>
        /// The time measured so far keeps the factor it was measured at; the new factor applies from now.
        /// </summary>
        public void UpdateSpeedFactor(double speedFactor)
        {
            if (speedFactor <= 0 || double.IsNaN(speedFactor))
            {
                throw new ArgumentOutOfRangeException(nameof(speedFactor), speedFactor, "The speed factor must be greater than zero.");
            }

            this.elapsedTicksBefore += this.segment.Elapsed.Ticks * this.SpeedFactor;
            bool running = this.segment.IsRunning;
            this.segment.Reset();
            if (running)
            {
                this.segment.Start();
            }

            this.SpeedFactor = speedFactor;
        }
    }
}
