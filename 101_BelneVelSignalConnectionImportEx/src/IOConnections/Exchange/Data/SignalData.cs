namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data
{
    /// <summary>
    /// Represents an IO signal.
    /// </summary>
    public class SignalData
    {
        /// <summary>
        /// Gets or sets the display name of the signal.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the system name of the signal.
        /// </summary>
        public string SystemName { get; set; }

        /// <summary>
        /// string.Format writes null properties as empty text, so this never throws on unset names.
        /// </summary>
        public override string ToString()
        {
            return string.Format("DisplayName: {0}, SystemName: {1}", DisplayName, SystemName);
        }
    }
}
