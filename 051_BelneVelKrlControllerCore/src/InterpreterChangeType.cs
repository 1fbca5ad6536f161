/*
 * Added and Removed are aliases with the same values as Selected and Deselected.
 */
namespace BelneVel.KrlController.Core
{
    public enum InterpreterChangeType
    {
        Selected,
        Deselected,

        Added = Selected,
        Removed = Deselected
    }
}
