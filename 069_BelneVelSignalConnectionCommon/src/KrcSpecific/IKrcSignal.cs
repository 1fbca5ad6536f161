using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common.KrcSpecific
{
    /// <summary>
    /// Defines the interface for a KRC signal. A krc signal is a signal at the end of the fieldbus or PLC connection.
    /// </summary>
    public interface IKrcSignal : ISignalBase
    {
        /// <summary>
        /// Gets the system name.
        /// </summary>
        string SystemName { get; }

        /// <summary>
        /// Determines a data type to index map. None value (-1) if not specified.
        /// Analog input: unsigned 16 bit integer
        /// Analog output: signed 16 bit integer
        /// Digital inputs: unsigned 16 bit integer
        /// Digital outputs: bit
        /// Analog inputs: unsigned 8/16/32 bit integer
        /// Analog outputs: signed 8/16/32 bit integer
        /// Binary inputs: unsigned 8/16/32 bit integer
        /// Binary outputs: signed 8/16/32 bit integer
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        void SetDataType(IecType dataType);
    }
}
