namespace BelneVel.Debugging
{
    public enum StepModes
    {
        Unknown, MStep, IStep, Go, BStep
    }

    public enum InterpreterType
    {
        /// <summary>
        /// Value 2 is not used; the numbers are kept explicit and are not consecutive.
        /// </summary>
        Submit=0,
        Robot=1,
        SubExt1=3,
        SubExt2=4,
        SubExt3=5,
        SubExt4=6,
        SubExt5=7,
        SubExt6=8,
        SubExt7=9,
        // Name of the other version for the robot interpreter, whose state the editors show.
        Cbs=Robot,
        // Names of another version for the robot (program) interpreter, the one a debugger sets the line of or runs to.
        RobotInterpreter=Robot,
        KrlInterpreter=Robot,
    }
}
