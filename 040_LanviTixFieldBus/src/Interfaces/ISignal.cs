/*
 * A signal with display name and address, input flag, data and signal type, node type and state
 * flags such as grouped, split, safety and multi-connected; read-only status depends on the
 * connection site.
 */
using LanviTix.FieldBus.Enum;

namespace LanviTix.FieldBus.Interfaces
{
    public interface ISignal : IIdentification
    {
        string DisplayAddress { get; }
        string DisplayName { get; }
        bool Input { get; }
        bool IsGrouped { get; }
        bool IsKrcSignal { get; }
        bool IsSafety { get; }
        bool IsSplitted { get; }
        bool MultiConnected { get; }
        NodeType NodeType { get; }
        string OriginalName { get; }
        SignalType SignalType { get; }
        IDataType Type { get; }

        bool IsReadOnly(IConnectionSite connectionSite);
    }
}
