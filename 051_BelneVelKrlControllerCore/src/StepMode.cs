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
        // Names of the other version (011).
        None = Go,
        SingleStepping = Interpreter,
        MotionStepping = Motion,
        // Stepping by sections of the other version (011).
        Section = 5,
    }
}
