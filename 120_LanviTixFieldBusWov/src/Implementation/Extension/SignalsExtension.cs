/*
 * Extension helpers that turn fieldbus signals into adapter signals, IEC data types and node
 * types. GetDataTypeFromSignals sums the signals' bit lengths and maps the total through the width
 * table in GetDefaultDataTypeFromBitWidth. GetOriginalSignals prefers a single wrapped original
 * over a list, and OriginalSignalBitLength adds up the widths of those originals.
 */
namespace LanviTix.FieldBus.Wov.Implementation.Extension
{
    using System.Collections.Generic;
    using System.Linq;
    using Syritia.SignalConnection;
    using BelneVel.SignalConnection.Common;
    using BelneVel.SignalConnection.Common.KrcSpecific;
    using BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter;
    using LanviTix.FieldBus.Interfaces;
    using LanviTix.FieldBus.Wov.Interfaces;

    public static class SignalsExtension
    {
        public static IEnumerable<ConnectableSignal> ConvertFromSignalToConnectableSignal(this IEnumerable<ISignal> signals)
        {
            // Signals that are not IProjectSignal are dropped, and a null OriginalSignal is passed
            // through unchanged.
            return signals.OfType<IProjectSignal>().Select(x => x.OriginalSignal);
        }

        public static IecType GetDataTypeFromSignals(this IEnumerable<ISignal> signals)
        {
            // Enumerable.Sum on int is checked and throws on overflow. A negative total wraps on
            // the uint cast and becomes Unknown. For example, 1 + 8 + 8 = 17 gives UDInt.
            return ((uint)signals.Sum(x => x.Type.BitLength)).GetDefaultDataTypeFromBitWidth();
        }

        public static IecType GetDefaultDataTypeFromBitWidth(this uint bitWidth)
        {
            // Zero bits also falls into this branch and yields IecBool. A width of 9 gives UInt,
            // and 65 or more gives Unknown.
            if (bitWidth <= 1)
            {
                return IecType.IecBool;
            }

            if (bitWidth <= 8)
            {
                return IecType.USInt;
            }

            if (bitWidth <= 16)
            {
                return IecType.UInt;
            }

            if (bitWidth <= 32)
            {
                return IecType.UDInt;
            }

            if (bitWidth <= 64)
            {
                return IecType.ULInt;
            }

            return IecType.Unknown;
        }

        public static NodeType GetNodeType(this IIOSignal ioSignal)
        {
            // The first matching case wins, so an object implementing several of these interfaces
            // takes the earliest one. User-defined and process-channel signals always map to the
            // digital node types.
            switch (ioSignal)
            {
                case IAnalogKrcSignal analog:
                    return analog.IOType == IOType.Input ? NodeType.InputAnalogIO : NodeType.OutputAnalogIO;
                case IDigitalKrcSignal digital:
                    return digital.IOType == IOType.Input ? NodeType.InputDigitalIO : NodeType.OutputDigitalIO;
                case IKrcVariable _:
                    return NodeType.KrcVariables;
                case IUserDefinedFdtSignal user:
                    return user.IOType == IOType.Input ? NodeType.InputDigitalIO : NodeType.OutputDigitalIO;
                case ProcessChannelProxy procChannel:
                    return procChannel.IOType == IOType.Input ? NodeType.InputDigitalIO : NodeType.OutputDigitalIO;
                default:
                    return NodeType.Unknown;
            }
        }

        public static IEnumerable<IIOSignal> GetOriginalSignals(this IProjectSignal signal)
        {
            // A single original takes precedence, so the list is used only when no single original
            // is set.
            if (signal.OriginalSignal?.OriginalSignal != null)
            {
                return new[] { signal.OriginalSignal.OriginalSignal };
            }

            if (signal.OriginalSignal?.OriginalSignals != null)
            {
                return signal.OriginalSignal.OriginalSignals;
            }

            // Without any original, the result is empty and OriginalSignalBitLength returns 0.
            return new List<IIOSignal>();
        }

        public static int OriginalSignalBitLength(this IProjectSignal signal)
        {
            return signal.GetOriginalSignals().Sum(s => s.GetBitWidth());
        }
    }
}
