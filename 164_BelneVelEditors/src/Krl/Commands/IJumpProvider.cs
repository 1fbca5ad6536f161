/*
 * Performs a jump, taking no arguments and returning nothing.
 */
namespace BelneVel.Editors.Krl.Commands
{
    public interface IJumpProvider
    {
        void Jump();
    }
}
