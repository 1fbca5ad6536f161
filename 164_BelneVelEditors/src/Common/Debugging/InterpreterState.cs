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
        End
    }
}
