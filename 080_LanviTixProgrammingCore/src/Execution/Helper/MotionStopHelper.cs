/*
 * Tracks why the robot is held and drives braking, resuming and stop-when waits around the motion
 * planner. Named stop flags are kept in a case-insensitive set that other code can query; the
 * "StopWhen" flag is set while stop-when conditions block motion and cleared once the continuation
 * has run. BrakePath parks the planner's pending motions inside a CurrentBrake, and ContinuePath
 * hands them back to the planner. RegisterStopWhen builds a MotionStopWhenHandler whose callback
 * leads to ContinueStopWhen. Reset and Dispose release whichever brake and stop-when handler are
 * active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LanviTix.ProgrammingCore.Execution.Planning;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Commands;

namespace LanviTix.ProgrammingCore.Execution.Helper
{
    class MotionStopHelper : IDisposable
    {
        /// <summary>
        /// Keys compare ignoring case, so "StopWhen" and "stopwhen" are one flag.
        /// </summary>
        private readonly HashSet<string> stopFlags;

        /// <summary>
        /// Makes repeated Dispose calls run Reset only once.
        /// </summary>
        private bool disposed;

        public MotionStopHelper(LanviTixMotionExecution motionExecution, MotionPlanner motionPlanner)
        {
            this.MotionExecution = motionExecution;
            this.MotionPlanner = motionPlanner;

            this.stopFlags = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
        }
       
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public LanviTixMotionExecution MotionExecution { get; }

        public MotionPlanner MotionPlanner { get; }

        public CurrentBrake CurrentBrake { get; private set; }

        public MotionStopWhenHandler CurrentStopWhen { get; private set; }

        public bool HasStopRobotFlag(string key)
        {
            return this.stopFlags.Contains(key);
        }

        /// <summary>
        /// Adding a key that is already present changes nothing, so the flag is a set member and
        /// not a counter; one RemoveStopRobotFlag clears it however often it was set.
        /// </summary>
        public void SetStopRobotFlag(string key)
        {
            if (!this.stopFlags.Contains(key))
            {
                this.stopFlags.Add(key);
            }
        }

        public void RemoveStopRobotFlag(string key)
        {
            if (this.stopFlags.Contains(key))
            {
                this.stopFlags.Remove(key);
            }
        }

        public bool HasAnyStopRobotFlags()
        {
            return stopFlags.Count > 0;
        }

        /// <summary>
        /// Any earlier brake is disposed first, so only the newest brake and its parked motions are
        /// kept. If the robot is not moving, a brake that is already complete is stored instead.
        /// The returned task comes from whichever brake was created.
        /// </summary>
        public Task BrakePath(BrakeMode brakeMode)
        {
            this.CurrentBrake?.Dispose();
            // Parking happens whether or not the robot is moving, so the planner's queue is taken
            // out in both branches.
            var parkedMotions = this.MotionPlanner.Park();

            if (MotionExecution.IsMoving)
            {
                this.CurrentBrake = CurrentBrake.Execute(this.MotionExecution, brakeMode, parkedMotions);
            }
            else
            {
                this.CurrentBrake = CurrentBrake.CompletedBrake(this.MotionExecution, brakeMode, parkedMotions);
            }
            return this.CurrentBrake.BrakeTask;
        }

        /// <summary>
        /// Returns false when there is no brake or the brake holds no parked motions; otherwise the
        /// motions are put back into the planner before the brake is disposed and cleared.
        /// </summary>
        public bool ContinuePath()
        {
            MotionPlanner parkedMotions = this.CurrentBrake?.ParkedMotions;
            if (parkedMotions == null)
            {
                return false;
            }
            this.MotionPlanner.Restore(parkedMotions);

            this.CurrentBrake.Dispose();
            this.CurrentBrake = null;

            return true;
        }

        public void Reset()
        {
            this.CurrentStopWhen?.Dispose();
            this.CurrentStopWhen = null;

            this.CurrentBrake?.Dispose();
            this.CurrentBrake = null;
        }

        /// <summary>
        /// MotionStopWhenHandler's constructor can call the continue callback at once, before
        /// Create returns, for example when no condition is fulfilled. At that point
        /// CurrentStopWhen is not yet assigned. The gate records such an early call in
        /// continueRequested, and ContinueStopWhen then runs after the assignment, so it always
        /// finds the new handler.
        /// </summary>
        public void RegisterStopWhen(IList<IStopWhenMotionCommand> stopWhenConditions,
                                     Action continueMotionOfStopWhenConditions)
        {
            SetStopRobotFlag("StopWhen");

            var gate = new object();
            bool handlerAssigned = false;
            bool continueRequested = false;

            var handler = MotionStopWhenHandler.Create(stopWhenConditions, () =>
            {
                lock (gate)
                {
                    if (!handlerAssigned)
                    {
                        continueRequested = true;
                        return;
                    }
                }
                ContinueStopWhen(continueMotionOfStopWhenConditions);
            });

            // The assignment and the handlerAssigned flag change together under the gate, so a
            // callback on another thread sees either both or neither.
            lock (gate)
            {
                this.CurrentStopWhen = handler;
                handlerAssigned = true;
            }
            if (continueRequested)
            {
                ContinueStopWhen(continueMotionOfStopWhenConditions);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed && disposing)
            {
                this.Reset();
            }

            this.disposed = true;
        }

        /// <summary>
        /// Clears CurrentStopWhen at once, so a Reset that comes later does not dispose this
        /// handler again. The continuation runs on the thread pool. ContinueWith fires whether that
        /// action finishes or throws, so the flag is removed and the handler disposed in both
        /// cases.
        /// </summary>
        private void ContinueStopWhen(Action continueMotionOfStopWhenConditions)
        {
            MotionStopWhenHandler handler = this.CurrentStopWhen;
            this.CurrentStopWhen = null;

            Task.Run(continueMotionOfStopWhenConditions).ContinueWith(t =>
            {
                RemoveStopRobotFlag("StopWhen");
                handler.Dispose();
            });
        }

        /// <summary>
        /// Reports wasBraking as false when no brake exists; otherwise the brake itself decides.
        /// </summary>
        public void SetBrakeCompleted(out bool wasBraking)
        {
            if (this.CurrentBrake == null)
            {
                wasBraking = false;
                return;
            }
            this.CurrentBrake.SetBrakeCompleted(out wasBraking);
        }
    }
}
