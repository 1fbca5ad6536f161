namespace BelneVel.KrlController.Core
{
    /// <summary>
    /// The robot interpreter followed by eight submit interpreters, in declaration order.
    /// </summary>
    public enum InterpreterType
    {
        Robot,
        Submit1,
        Submit2,
        Submit3,
        Submit4,
        Submit5,
        Submit6,
        Submit7,
        Submit8
    }
}
