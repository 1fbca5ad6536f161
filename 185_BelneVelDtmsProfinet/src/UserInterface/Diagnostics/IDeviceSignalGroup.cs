using System.Collections.Generic;

namespace BelneVel.Dtms.Profinet.UserInterface.Diagnostics
{
    /// <summary>
    /// A collection of signal groups, e.g. fail safe, input, output
    /// </summary>
    public interface IDeviceSignalGroup
    {
        /// <summary>
        /// Display name of the signal group
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// All signals in this signal group
        /// </summary>
        IEnumerable<IDeviceSignal> Signals { get; }
    }
}
