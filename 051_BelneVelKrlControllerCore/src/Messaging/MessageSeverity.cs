namespace BelneVel.KrlController.Core.Messaging
{
    /// <summary>
    /// Info is the default value.
    /// </summary>
    public enum MessageSeverity
    {
        Info,
        State,
        Acknowledgment,
        Wait,

        /// <summary>
        /// An error: a message the user acknowledges, the same as <see cref="Acknowledgment"/>.
        /// </summary>
        Error = Acknowledgment
    }
}
