using System;

namespace LanviTix.MotionSimulationInterface
{
    /// <summary>
    /// The outcome of one motion simulation run, handed to the run handler when the run ends.
    /// </summary>
    public interface IMotionSimulationRunResult
    {
        /// <summary>How the run ended.</summary>
        SimulationRunStatus Status { get; }

        /// <summary>The exception that ended the run; null when it completed.</summary>
        Exception Exception { get; }
    }
}
