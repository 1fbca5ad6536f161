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
        Go
    }
}
