namespace LanviTix.MotionSimulationInterface
{
    /// <summary>
    /// How a motion simulation run ended. The run executor reports its cancel reasons under the
    /// <c>Cancelled*</c> names; the data collection reads the same values under the older names.
    /// </summary>
    public enum SimulationRunStatus
    {
        /// <summary>The run completed.</summary>
        Ok = 0,

        /// <summary>The run stopped because of an error.</summary>
        Error = 1,

        /// <summary>Same as <see cref="Error"/>.</summary>
        Failed = Error,

        /// <summary>The run was stopped on request (Stop).</summary>
        ManualStop = 2,

        /// <summary>Same as <see cref="ManualStop"/>.</summary>
        CancelledByStopCall = ManualStop,

        /// <summary>The program was changed while the run was going.</summary>
        ProgramChange = 3,

        /// <summary>Same as <see cref="ProgramChange"/>.</summary>
        CancelledByProgramChanged = ProgramChange,

        /// <summary>The user started the simulation, which aborts the run.</summary>
        SimulationError = 4,

        /// <summary>Same as <see cref="SimulationError"/>.</summary>
        CancelledBySimulationStart = SimulationError,

        /// <summary>The run took longer than its time limit.</summary>
        Timeout = 5,

        /// <summary>Same as <see cref="Timeout"/>.</summary>
        CancelledByTimeout = Timeout,

        /// <summary>The caller cancelled the run (user cancel or the caller's own time limit).</summary>
        UserTimeout = 6,

        /// <summary>Same as <see cref="UserTimeout"/>.</summary>
        CancelledByUser = UserTimeout,

        /// <summary>Same as <see cref="UserTimeout"/>.</summary>
        CanceledByUser = UserTimeout,
    }
}
