/*
 * Undo and Redo overloads that take an UndoStack besides the parameterless pair.
 */
namespace BelneVel.Krl2.Document
{
    internal interface IUndoableOperationWithContext : IUndoableOperation
    {
        void Redo(UndoStack stack);

        void Undo(UndoStack stack);
    }
}
