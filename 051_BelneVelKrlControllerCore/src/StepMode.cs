namespace BelneVel.KrlController.Core
{
    /// <summary>
    /// Unknown is the default value.
    /// </summary>
    public enum StepMode
    {
        Unknown,
        Interpreter,
        Motion,
        Go,

        /// <summary>
        /// Names of the other version: single/interpreter step, motion step, play and go-halt.
        /// </summary>
        SingleStep = Interpreter,
        InterpreterStep = Interpreter,
        MotionStep = Motion,
        Play = Go,
        GoHalt = Go,
        Null = 4,

        /// <summary>
        /// Names of the other version (198): Continuously runs, Over steps motion by motion, Into steps
        /// each statement, Out runs to the end of the current function; None, as 011 names it, runs.
        /// </summary>
        Continuously = Go,
        Over = Motion,
        Into = Interpreter,
        Out = 5,
        None = Go,
        SingleStepping = Interpreter,
        MotionStepping = Motion,
        // Stepping by sections of the other version (011).
        Section = 6,
    }
}
