namespace BelneVel.Merge
{
    /// <summary>
    /// An exception whose message is already localized for display.
    /// </summary>
    public interface ILocalizedException
    {
        /// <summary>
        /// Gets the localized detailed message.
        /// </summary>
        /// <value>
        /// The localized message.
        /// </value>
        string Message { get; }
    }
}
