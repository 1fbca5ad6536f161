/*
 * Lets an implementer expose one read-only SignalAddress as its original address.
 */
using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common.KrcSpecific
{
    public interface IOriginalSignalAddress
    {
        SignalAddress OriginalSignalAddress { get; }
    }
}
