/*
 * A rename view that its owner can close.
 */
namespace BelneVel.Editors.Krl.Refactoring
{
    public interface IRenamerView
    {
        void Close();
    }
}
