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
        /// No severity: a message of no type.
        /// </summary>
        None,

        /// <summary>
        /// A warning; wait messages carry it and can be simulated.
        /// </summary>
        Warning,

        /// <summary>
        /// An information, the same as <see cref="Info"/>.
        /// </summary>
        Information = Info,

        /// <summary>
        /// An error: a message the user acknowledges, the same as <see cref="Acknowledgment"/>.
        /// </summary>
        Error = Acknowledgment,

        /// <summary>
        /// Name of the other version (198): an error that stopped the program is acknowledged.
        /// </summary>
        StopError = Acknowledgment,

        /// <summary>
        /// A protocol line (a statement the interpreter ran), logged without acknowledgment (183).
        /// </summary>
        Protocol = 6,

        /// <summary>
        /// A notification (e.g. a program finished successfully) (183).
        /// </summary>
        Notification = 7
    }
}
