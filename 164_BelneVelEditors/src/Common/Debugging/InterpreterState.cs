namespace BelneVel.Editors.Common.Debugging
{
    /// <summary>
    /// Run state of the program interpreter, shown by the debugger view; Unknown is used before any
    /// state is known.
    /// </summary>
    public enum InterpreterState
    {
        Unknown,
        Free,
        Stop,
        Reset,
        Active,
        End,

        /// <summary>
        /// The selected program could not be parsed by the interpreter.
        /// </summary>
        ParsingFailed,

        /// <summary>
        /// The other name of <see cref="Free"/>: the program is parsed and selected, not started.
        /// </summary>
        ParsingSuccessful = Free,

        /// <summary>
        /// The other name of <see cref="Stop"/>.
        /// </summary>
        Stopped = Stop,

        /// <summary>
        /// The other name of <see cref="Active"/>.
        /// </summary>
        Running = Active,

        /// <summary>
        /// The other name of <see cref="End"/>.
        /// </summary>
        ProgramEnded = End,
        // Names of the other version (011).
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
