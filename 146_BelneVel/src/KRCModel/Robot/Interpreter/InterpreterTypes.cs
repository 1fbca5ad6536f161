/*
 * Enumerates interpreter kinds and the path, mode and state values. InterpreterTypes puts None at
 * -1, so default(InterpreterTypes) is Submit, while the other enums keep 0 for None or Unknown.
 */
namespace BelneVel.KRCModel.Robot.Interpreter
{
    public enum InterpreterTypes
    {
        Submit = 0,
        Robot = 1,
        Expression = 2,
        SubExt1 = 3,
        SubExt2 = 4,
        SubExt3 = 5,
        SubExt4 = 6,
        SubExt5 = 7,
        SubExt6 = 8,
        SubExt7 = 9,
        None = -1
    }

    public enum PathStates
    {
        None = 0,
        NotReached = 1,
        Reached = 2,
    }

    public enum ProModes
    {
        Unknown = 0,
        MStep = 1,
        IStep = 2,
        Go = 3,
        BStep = 4,
    }

    public enum ProStates
    {
        Unknown = 0,
        Free = 1,
        Stop = 2,
        Reset = 3,
        Active = 4,
        End = 5,
    }
}
