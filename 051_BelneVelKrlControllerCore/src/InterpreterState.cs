namespace BelneVel.KrlController.Core
{
    /// <summary>
    /// These values are explicit and not contiguous from zero, so do not renumber them.
    /// </summary>
    public enum InterpreterState
    {
        Stop = 2,
        Reset = 3,
        Active = 4,
        End = 5,

        /// <summary>
        /// Names of the other version: Idle is Reset, Running is Active, Waiting is Stop,
        /// Finished and Ready are End.
        /// </summary>
        Idle = Reset,
        Running = Active,
        Waiting = Stop,
        Finished = End,
        Ready = End,

        /// <summary>
        /// Names of the other version (198): Busy runs, Halt and Stopped are stopped, Break is stopped at
        /// a breakpoint, Deselected has no program selected.
        /// </summary>
        Busy = Active,
        Halt = Stop,
        Stopped = Stop,
        Break = 6,
        Deselected = 1,
        // Names of the other version (011); the new values are those of 164's InterpreterState.
        Executing = Active,
        ExecutionDone = End,
        ProgramEndOfProgram = End,
        ResetAndStop = Reset,
        SingleStepping = 7,
        Moving = 8,
        MoveFailed = 9,
        Switch = 10,
    }
}
