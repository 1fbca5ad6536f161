/*
 * Enumerates message event kinds, with Unknown as the zero default.
 */
namespace BelneVel.KRCModel.Messages
{
    public enum MessageEventTypes
    {
        Unknown = 0,
        Add,
        Removed,
        Confirmed,
        Answered,
    }
}
