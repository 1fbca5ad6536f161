/*
 * Extends IKrcSignal with an untyped default value returned as object.
 */
using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common.KrcSpecific
{
    public interface IVariableSignal : IKrcSignal
    {
        object DefaultValue { get; }
    }
}
