namespace BelneVel.Editors.Common.Events
{
    /// <summary>
    ///     Defines a type of a message sended by the <c>SendMessage</c> method of the new 
    ///     or old API.
    /// </summary>
    public enum MessageEventType
    {
        /// <summary>
        ///     The specific type of the message is not specified. The developer has to watch
        ///     the content of the message and decide by himself.
        /// </summary>
        Unspecified,

        /// <summary>
        ///     A general message.
        /// </summary>
        Info,

        /// <summary>
        ///     A warning.
        /// </summary>
        Warning,

        /// <summary>
        ///     An error.
        /// </summary>
        Error
    }
}
