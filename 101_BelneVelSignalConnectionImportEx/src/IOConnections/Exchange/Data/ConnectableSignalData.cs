using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data
{
    /// <summary>
    /// Name, DataType and IOType together decide equality in ConnectableSignalDataEqualityComparer.
    /// ConnectableSignalDataComparer orders on Name and DataType only.
    /// </summary>
    public class ConnectableSignalData
    {
        /// <summary>
        /// Gets or sets the name of the signal
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the data type of the signal
        /// </summary>
        public IecType DataType { get; set; }

        /// <summary>
        /// Gets or sets the IO type of the signal
        /// </summary>
        public IOType IOType { get; set; }

        public override string ToString()
        {
            return string.Format("Name: {0}, DataType: {1}, IOType: {2}", Name, DataType, IOType);
        }
    }
}
