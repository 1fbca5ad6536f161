namespace BelneVel.MadaConfiguration.Connections
{
    /// <summary>
    /// How serious a connection problem is.
    /// </summary>
    public enum ConnectionErrorSeverity
    {
        /// <summary>
        /// An error which is caused by invalid component connections.
        /// </summary>
        Error,

        /// <summary>
        /// A warning which is caused by invalid component connections.
        /// </summary>
        Warning
    }
}
