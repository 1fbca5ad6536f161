/*
 * Binds KRL interpreter timing to the simulation. Each interpreter that is created is tracked,
 * given the current speed factor, and handed CustomSimulationWait as its wait hook. Speed-factor
 * changes from the simulation control are pushed to every tracked interpreter. A wait is served by
 * a nested one-shot object that schedules a simulation callback and blocks the interpreter's
 * thread until that callback fires or the token is cancelled. Dispose only detaches the
 * speed-factor handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using BelneVel.KrlController;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;
using LanviTix.ProgrammingCore;
using TelveVo.Create3D;

namespace LanviTix.Programming.Simulation
{
    internal class LanviTixInterpreterExecutionExtension : IKrlInterpreterExtension, IDisposable
    {
        private readonly ISimulation simulation;
        private readonly ISimulationControl simulationControl;
        private readonly Dispatcher dispatcher;
        private readonly IList<IKrlInterpreter> currentInterpreters;
        private bool disposed;

        public LanviTixInterpreterExecutionExtension(ISimulation simulation, ISimulationControl simulationControl, Dispatcher dispatcher)
        {
            this.simulation = simulation ?? throw new ArgumentNullException(nameof(simulation));
            this.simulationControl = simulationControl ?? throw new ArgumentNullException(nameof(simulationControl));
            this.dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));

            // The initial capacity of 4 is only a sizing hint; the list grows as needed.
            this.currentInterpreters = new List<IKrlInterpreter>(4);
            this.simulationControl.SpeedFactorChanged += OnSpeedFactorChanged;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void OnInterpreterCreated(IKrlController controller, IKrlInterpreter interpreter)
        {
            this.currentInterpreters.Add(interpreter);
            // Copies the current factor now, so a new interpreter does not run at a default speed
            // until the next change event.
            interpreter.ExecutionCustomization.SpeedFactor = this.simulationControl.SpeedFactor;
            // From here on, this interpreter's waits go through CustomSimulationWait instead of
            // its own timing.
            interpreter.ExecutionCustomization.CustomWait = CustomSimulationWait;
        }

        public void OnInterpreterDisposing(IKrlController controller, IKrlInterpreter interpreter)
        {
            this.currentInterpreters.Remove(interpreter);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    this.simulationControl.SpeedFactorChanged -= OnSpeedFactorChanged;
                }

                disposed = true;
            }
        }

        /// <summary>
        /// The wait object is created on the dispatcher thread and cached in runtimedata under
        /// "CustomSimulationWait". A repeated call with the same runtimedata reuses it and does not
        /// schedule a new callback, so the later time argument is ignored. Invoke returns the
        /// object, and Wait then blocks the calling thread, not the dispatcher.
        /// </summary>
        private void CustomSimulationWait(TimeSpan time, CancellationToken cancellationtoken, IDictionary<string, object> runtimedata)
        {
            this.dispatcher.Invoke(() =>
            {
                if (!runtimedata.TryGetValue("CustomSimulationWait", out var entry))
                {
                    entry = new SimulationBasedCustomWait(this.simulation, time);
                    runtimedata.Add("CustomSimulationWait", entry);
                }

                return (SimulationBasedCustomWait)entry;
            }).Wait(cancellationtoken);
        }

        private void OnSpeedFactorChanged(object sender, EventArgs e)
        {
            // Iterates over a copy, so adding or removing interpreters during the loop does not
            // break enumeration.
            foreach (var interpreter in this.currentInterpreters.ToArray())
            {
                interpreter.ExecutionCustomization.SpeedFactor = this.simulationControl.SpeedFactor;
            }
        }

        /// <summary>
        /// A one-shot latch. The callback sets callbackCalled and signals any wait in progress, all
        /// under lockObj.
        /// </summary>
        private class SimulationBasedCustomWait
        {
            private readonly object lockObj;
            private bool callbackCalled;
            private ManualResetEvent currentWait;

            public SimulationBasedCustomWait(ISimulation simulation, TimeSpan time)
            {
                this.lockObj = new object();
                this.callbackCalled = false;
                // The callback is scheduled at construction, so the wait is measured from
                // creation, not from the first Wait call.
                simulation.ScheduleCallback(time.TotalSeconds,
                    SimEventSchedulingOrder.AfterHandlingSimulationEvents,
                    OnScheduleTimeReached);
            }

            public void Wait(CancellationToken cancellationToken)
            {
                ManualResetEvent ev;
                lock (this.lockObj)
                {
                    // Once the callback has fired, this and every later Wait return immediately.
                    if (this.callbackCalled)
                        return;
                    ev = new ManualResetEvent(false);
                    this.currentWait = ev;
                }

                try
                {
                    // Returns on either handle. The next line throws OperationCanceledException if
                    // cancellation was the cause and returns normally otherwise.
                    WaitHandle.WaitAny(new WaitHandle[]
                    {
                        ev, cancellationToken.WaitHandle
                    });
                    cancellationToken.ThrowIfCancellationRequested();
                }
                finally
                {
                    // currentWait is cleared under the lock before disposal, so a late callback
                    // finds null and never sets a disposed event.
                    lock (this.lockObj)
                    {
                        this.currentWait = null;
                        ev.Dispose();
                    }
                }
            }

            private void OnScheduleTimeReached(double simulationtime)
            {
                lock (this.lockObj)
                {
                    // The flag is set first, so a Wait that starts after this returns without
                    // creating an event.
                    this.callbackCalled = true;
                    this.currentWait?.Set();
                }
            }
        }
    }
}
