namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data
{
    /// <summary>
    /// A connection from a signal of one provider to a signal of another. Each end holds a signal
    /// name and a system name, but ConnectionDataComparer orders on the provider and signal names
    /// only.
    /// </summary>
    public class ConnectionData
    {
        #region Properties

        /// <summary>
        /// Gets or sets the displayName of the first provider
        /// </summary>
        public string FromProvider { get; set; }

        /// <summary>
        /// Gets or sets the signal name of the first signal
        /// </summary>
        public string FromSignal { get; set; }

        /// <summary>
        /// Gets or sets the full name of the first signal
        /// </summary>
        public string FromSignalSystemName { get; set; }

        /// <summary>
        /// Gets or sets the displayName of the second provider
        /// </summary>
        public string ToProvider { get; set; }

        /// <summary>
        /// Gets or sets the signal name of the second signal
        /// </summary>
        public string ToSignal { get; set; }

        /// <summary>
        /// Gets or sets the full name of the second signal
        /// </summary>
        public string ToSignalSystemName { get; set; }

        public override string ToString()
        {
            // string.Format writes null properties as empty text, so a partly filled connection
            // still prints.
            return string.Format(
                "FromProvider: {0}, FromSignal: {1}, FromSignalSystemName: {2}, ToProvider: {3}, ToSignal: {4}, ToSignalSystemName: {5}", 
                this.FromProvider, 
                this.FromSignal, 
                this.FromSignalSystemName, 
                this.ToProvider, 
                this.ToSignal, 
                this.ToSignalSystemName);
        }
        #endregion
    }
}
