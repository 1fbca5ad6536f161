namespace BelneVel.MadaConfiguration.Database
{
    /// <summary>
    ///     What kind of IO is the channel
    /// </summary>
    public enum ChannelIoType
    {
        /// <summary>
        /// Zero means the channel does no IO.
        /// </summary>
        None = 0,
        Input = 1,
        Output = 2
    }
}
