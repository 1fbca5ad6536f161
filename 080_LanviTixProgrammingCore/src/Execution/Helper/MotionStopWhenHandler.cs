/*
 * Waits on a set of stop-when conditions and raises a continue callback once none of them is
 * fulfilled. Each condition gets a change monitor, and every change re-runs the same check. The
 * first check runs inside the constructor, so the callback can fire before Create returns; an
 * empty condition list fires it at once. The callback runs at most once and is then dropped.
 * Disposal releases the monitors and their registrations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.ProgrammingCore.Execution.Planning;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using BelneVel.KrlInterpreter.Processing;

namespace LanviTix.ProgrammingCore.Execution.Helper
{
    internal class MotionStopWhenHandler : IDisposable
    {
        private readonly List<IDisposable> toDispose;
        private bool continueRaised;
        private Action continueMotionOfStopWhenConditions;

        private bool disposed;

        private MotionStopWhenHandler(IList<IStopWhenMotionCommand> stopWhenConditions,
                                      Action continueMotionOfStopWhenConditions)
        {
            // A null callback is rejected here, so CheckForContinue can invoke it without a null
            // test.
            this.continueMotionOfStopWhenConditions = continueMotionOfStopWhenConditions ?? throw new ArgumentNullException(nameof(continueMotionOfStopWhenConditions));

            this.StopWhenConditions = stopWhenConditions;

            // Sized for two entries per condition: the change registration and the monitor.
            this.toDispose = new List<IDisposable>(this.StopWhenConditions.Count * 2);
            foreach (var stopWhenCondition in StopWhenConditions)
            {
                var monitor = stopWhenCondition.CreateMonitor();

                var monitorHandle = monitor.RegisterForChange(this.OnConditionChanged, false);

                // The registration handle is added before its monitor, so disposal unsubscribes
                // before the monitor itself is released.
                this.toDispose.Add(monitorHandle);
                this.toDispose.Add(monitor);
            }

            CheckForContinue();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public IList<IStopWhenMotionCommand> StopWhenConditions { get; }

        public static MotionStopWhenHandler Create(
            IList<IStopWhenMotionCommand> stopWhenConditions,
            Action continueMotionOfStopWhenConditions)
        {
            return new MotionStopWhenHandler(stopWhenConditions, continueMotionOfStopWhenConditions);
        }

        public bool IsAnyStopWhenConditionFulfilled()
        {
            return StopWhenConditions.Any(s => s.IsConditionFulfilled());
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed && disposing)
            {
                foreach (IDisposable disposable in this.toDispose)
                {
                    disposable.Dispose();
                }

                this.continueMotionOfStopWhenConditions = null;
            }

            this.disposed = true;
        }

        /// <summary>
        /// Does nothing once continue has been raised, or while at least one condition is still
        /// fulfilled. With two conditions, if the first clears but the second is still true,
        /// nothing happens; the next change after the second clears raises continue.
        /// </summary>
        private void CheckForContinue()
        {
            if (this.continueRaised)
            {
                return;
            }

            if (StopWhenConditions.Any(s => s.IsConditionFulfilled()))
            {
                return;
            }

            // The flag is set before the callback runs, so a change notification during the
            // callback returns early and cannot raise continue a second time.
            continueRaised = true;

            continueMotionOfStopWhenConditions.Invoke();
            continueMotionOfStopWhenConditions = null;
        }

        /// <summary>
        /// The new value is not used; all conditions are checked again each time.
        /// </summary>
        private void OnConditionChanged(bool newValue)
        {
            CheckForContinue();
        }
    }
}
