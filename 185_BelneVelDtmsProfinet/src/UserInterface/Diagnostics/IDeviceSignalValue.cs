using System;

namespace BelneVel.Dtms.Profinet.UserInterface.Diagnostics
{
    /// <summary>
    /// A single sample; Time is the moment it was read, not the moment it was displayed.
    /// </summary>
    public interface IDeviceSignalValue
    {
        /// <summary>
        /// Time when the value was read
        /// </summary>
        DateTime Time { get; }

        /// <summary>
        /// Signal to which the value belongs
        /// </summary>
        IDeviceSignal Signal { get; }

        /// <summary>
        /// Value for the signal
        /// </summary>
        double Value { get; }
    }
}
