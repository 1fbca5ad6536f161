using System;

using Syritia.Fdt.Container;
using Syritia.SignalConnection;

using Jigfdt.Fdt100;

namespace BelneVel.SignalConnection.Common.KrcSpecific
{
    /// <summary>
    /// defines a signal in an FDT world.
    /// </summary>
    public interface IFdtSignal : IDtmSignal, IFieldbusSignal
    {
        /// <summary>
        /// Gets the signal's name (the one name of the DTM signal and of the I/O signal).
        /// </summary>
        new string Name { get; }

        /// <summary>
        /// Gets the name of the communication DTM whose bus carries the signal.
        /// </summary>
        string CommunicationDtmName { get; }

        /// <summary>
        /// Gets the path of the signal's process channel in its DTM.
        /// </summary>
        string ChannelPath { get; }

        /// <summary>
        /// gets the number of bytes that need to be swapped at the beginning of the signal so that a javascript piece of code that does the swapping at runtime can extract the correct signal data.
        /// </summary>
        int SwappedBytes { get; }

        /// <summary>
        /// Indicates whether a signal is a master (Bus Controller) signal.
        /// </summary>
        bool IsMaster { get; }

        /// <summary>
        /// Gets the current Dtm proxy for the dtmInstance
        /// </summary>
        IDtmProxy Dtm { get; }

        /// <summary>
        /// Returns the channel of the signal or null if the signal was not owtained from a channel.
        /// </summary>
        IFdtChannel Channel { get; }

        /// <summary>
        /// Gets the bus category of the signal.
        /// </summary>
        Guid BusCategory { get; }

        /// <summary>
        /// Gets the address of the signal consistently to the user-displayed value.
        /// </summary>
        string DisplayAddress { get; }
    }
}
