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
        End = 5
    }
}
