/*
 * Cleared is an alias with the same value as Reset.
 */
namespace BelneVel.KrlController.Core.Messaging
{
    public enum MessageChangeType
    {
        Added,
        Removed,
        Reset,

        Cleared = Reset
    }
}
