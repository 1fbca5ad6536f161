using Syritia.Fdt.Container;
using Syritia.SignalConnection;

namespace BelneVel.Dtms.EL669x
{
    /// <summary>
    /// The direction and data type of a DTM's fieldbus signal: the container's signals are also
    /// signal connection signals (<see cref="IIOSignal"/>), whose values these are.
    /// </summary>
    internal static class DtmSignalExtensions
    {
        extension(IDtmSignal signal)
        {
            /// <summary>The signal's direction; <see cref="IOType.None"/> for a signal without one.</summary>
            public Syritia.SignalConnection.IOType IOType
            {
                get { return (signal as IIOSignal)?.IOType ?? Syritia.SignalConnection.IOType.None; }
            }

            /// <summary>The signal's data type; <see cref="IecType.Unknown"/> for a signal without one.</summary>
            public Syritia.SignalConnection.IecType DataType
            {
                get { return (signal as IIOSignal)?.DataType ?? Syritia.SignalConnection.IecType.Unknown; }
            }
        }
    }
}
