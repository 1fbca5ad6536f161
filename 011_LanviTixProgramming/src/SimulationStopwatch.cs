namespace LanviTix.Programming
{
    using System;
    using LanviTix.ProgrammingCore;

    /// <summary>Stopwatch for measuring elapsed simulation time.</summary>
    public class SimulationStopwatch : IDisposable
    {
        /// <summary>Provides the stopwatch with speed factor information.</summary>
        private readonly ISimulationControl simulationControl;

        /// <summary>Provides stopwatch functionality.</summary>
        private readonly SpeedFactorStopwatch stopwatch;

        /// <summary>Indicates whether this instance has been disposed.</summary>
        private bool disposed;

        /// <summary>Initializes a new instance of the <see cref="SimulationStopwatch" /> class.</summary>
        /// <param name="simulationControl">The simulation control.</param>
        public SimulationStopwatch(ISimulationControl simulationControl)
        {
            // Keeps the control so that Start, Reset, Restart and speed changes always read the
            // current simulation speed factor.
            this.simulationControl = simulationControl;
            this.stopwatch = new SpeedFactorStopwatch();
            // Speed changes made while the stopwatch runs reach it through this handler. Until
            // Dispose removes the handler, the simulation control holds a reference to this
            // instance.
            simulationControl.SpeedFactorChanged += this.OnSpeedFactorChanged;
            // Gives a new instance zero elapsed time and a speed factor taken from the simulation,
            // so SpeedFactor is valid before the first Start.
            this.Reset();
        }

        /// <summary>Gets a value indicating whether the timer is running.</summary>
        /// <value><c>true</c> if this instance is running; otherwise, <c>false</c>.</value>
        public bool IsRunning
        {
            get { return this.stopwatch.IsRunning; }
        }

        /// <summary>Gets a value indicating whether the Stopwatch timer is based on a high-resolution performance counter. This field is read-only.</summary>
        public static readonly bool IsHighResolution = SpeedFactorStopwatch.IsHighResolution;

        /// <summary>Gets the elapsed simulation time.</summary>
        public TimeSpan Elapsed
        {
            get { return this.stopwatch.Elapsed; }
        }

        /// <summary>Gets the total elapsed measured simulation time, in milliseconds.</summary>
        public long ElapsedMilliseconds
        {
            get { return this.stopwatch.ElapsedMilliseconds; }
        }

        /// <summary>Gets the total elapsed measured simulation time, in timer ticks.</summary>
        public long ElapsedTicks
        {
            get { return this.stopwatch.ElapsedTicks; }
        }

        /// <summary>Gets the speed factor (property you get has been updated with the updated speed factor when SpeedFactorChanged).</summary>
        public double SpeedFactor
        {
            get { return this.stopwatch.SpeedFactor; }
        }

        /// <summary>Initializes a new <see cref="SimulationStopwatch"/> instance, sets the elapsed simulation time to zero, and starts it.</summary>
        /// <param name="simulationControl">The simulation control to use.</param>
        /// <returns>A new <see cref="SimulationStopwatch"/> instance that can be used to measure elapsed simulation time.</returns>
        public static SimulationStopwatch StartNew(ISimulationControl simulationControl)
        {
            // The constructor already resets, so the new instance starts from zero at the current
            // speed factor.
            var simulationStopwatch = new SimulationStopwatch(simulationControl);
            simulationStopwatch.Start();

            return simulationStopwatch;
        }

        /// <summary>Starts, or resumes, measuring elapsed simulation time for an interval.</summary>
        public void Start()
        {
            // Start the stopwatch with the current speed factor
            this.stopwatch.Start(this.simulationControl.SpeedFactor);
        }

        /// <summary>Stops measuring elapsed simulation time for an interval.</summary>
        public void Stop()
        {
            this.stopwatch.Stop();
        }

        /// <summary>Stops time interval measurement and resets the elapsed simulation time to zero.</summary>
        public void Reset()
        {
            this.stopwatch.Reset();
            // Runs after the reset so the stopwatch again follows the speed factor the simulation
            // uses now.
            this.stopwatch.UpdateSpeedFactor(this.simulationControl.SpeedFactor);
        }

        /// <summary>Stops time interval measurement, resets the elapsed simulation time to zero, and starts measuring elapsed simulation time.</summary>
        public void Restart()
        {
            // Restart the stopwatch with the current speed factor
            this.stopwatch.Restart(this.simulationControl.SpeedFactor);
        }

        /// <summary>Shared dispose implementation.</summary>
        /// <param name="disposing">If set to <c>true</c> is called as result of a call to <see cref="SimulationStopwatch.Dispose()"/>; otherwise called from a finalizer</param>
        protected virtual void Dispose(bool disposing)
        {
            // The handler is removed only on the first explicit Dispose. Repeated calls, or calls
            // with disposing false, only set the flag.
            if (!this.disposed && disposing)
            {
                this.simulationControl.SpeedFactorChanged -= this.OnSpeedFactorChanged;
            }

            this.disposed = true;
        }

        /// <summary>Called when the speed factor changed.</summary>
        /// <param name="sender">The speed factor changed sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnSpeedFactorChanged(object sender, EventArgs e)
        {
            // Update the stopwatch speed factor
            this.stopwatch.UpdateSpeedFactor(this.simulationControl.SpeedFactor);
        }

        /// <summary>Implements dispose pattern.</summary>
        public void Dispose()
        {
            this.Dispose(true);
            // No finalizer is declared here. This call matters only when a derived type adds one.
            GC.SuppressFinalize(this);
        }
    }
}
