/*
 * Holds the outcome of a motion simulation run: the run, its status, and any exception it ended
 * with.
 */
using System;
using LanviTix.MotionSimulationInterface;

namespace LanviTix.MotionSimulation
{
    class MotionSimulationRunResult : IMotionSimulationRunResult
    {
        /// <summary>
        /// Stores the three values unchanged; none is checked for null.
        /// </summary>
        public MotionSimulationRunResult(IMotionSimulationRun run, SimulationRunStatus status, Exception exception)
        {
            Run = run;
            Status = status;
            Exception = exception;
        }

        /// <summary>Result of a run that went to its end: status Ok, no exception.</summary>
        public MotionSimulationRunResult(IMotionSimulationRun run)
            : this(run, SimulationRunStatus.Ok, null)
        {
        }

        public IMotionSimulationRun Run { get; }
        public SimulationRunStatus Status { get; }
        public Exception Exception { get; }

        public override string ToString() => $"Status: {Status}";
    }
}
