using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data
{
    /// <summary>
    /// Represents an analog KRC signal.
    /// </summary>
    public class AnalogKrcSignalData
    {
        /// <summary>
        /// Gets or sets the index of the signal.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the calibration factor of the signal.
        /// </summary>
        public ulong CalibrationFactor { get; set; }

        /// <summary>
        /// Gets or sets the data type of the signal.
        /// </summary>
        public IecType DataType { get; set; }

        /// <summary>
        /// Gets or sets the IO type of the signal.
        /// </summary>
        /// <remarks>
        /// It is also possible to create signals that cannot be "handled" by the <see cref="ISignalConnectionService"/>.
        /// </remarks>
        public IOType IOType { get; set; }
    }
}
