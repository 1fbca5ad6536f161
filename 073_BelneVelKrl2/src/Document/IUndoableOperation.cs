namespace BelneVel.Krl2.Document
{
    /// <summary>
    /// An operation that can be undone and redone.
    /// </summary>
    public interface IUndoableOperation
    {
        /// <summary>
        /// Reapplies a change previously reverted by Undo.
        /// </summary>
        void Redo();

        void Undo();
    }
}
