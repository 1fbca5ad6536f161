namespace BelneVel.Krl2.Document
{
    /// <summary>
    /// The stack undoable operations are recorded on.
    /// </summary>
    public sealed class UndoStack
    {
    }
}
