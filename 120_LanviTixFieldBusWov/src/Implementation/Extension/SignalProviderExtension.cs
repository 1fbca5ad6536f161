/*
 * Maps a signal provider to a node type from its system name. The two KRC adapters are matched by
 * exact name, the other two by name suffix, and any other name yields NodeType.Unknown.
 */
using Syritia.SignalConnection;

namespace LanviTix.FieldBus.Wov.Implementation.Extension
{
    internal static class SignalProviderExtension
    {
        public static NodeType GetNodeType(this ISignalProvider signalProvider)
        {
            // A null SystemName throws at the first Equals call rather than falling through to
            // Unknown.
            var systemName = signalProvider.SystemName;
            if (systemName.Equals("KrcIoAdapter"))
            {
                return NodeType.KrcBitWordCollectionNode; // only Bit and Word are allowed to connect TechPacketSignals with KrcSignals
            }
            else if (systemName.Equals("KrcVariablesAdapter"))
            {
                return NodeType.KrcVariable;
            }
            else if (systemName.EndsWith("MPSignalAdapter"))
            {
                return NodeType.MpSignalAdapter;
            }
            else if (systemName.EndsWith("FdtSignalAdapter"))
            {
                return NodeType.FdtSignalAdapter;
            }

            return NodeType.Unknown;
        }
    }
}
