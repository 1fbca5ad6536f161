using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace BelneVel.Dtms.Profinet.UserInterface.Diagnostics
{
    /// <summary>
    /// MinValue and MaxValue give the range of values that can be read, for example to scale a
    /// chart.
    /// </summary>
    public interface IDeviceSignal
    {
        /// <summary>
        /// Display name of the signal
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Type of the signal
        /// </summary>
        signalType SignalType { get; }

        /// <summary>
        /// Minimum value that can be read out
        /// </summary>
        double MinValue { get; }

        /// <summary>
        /// Maximum value that can be read out
        /// </summary>
        double MaxValue { get; }
    }
}
