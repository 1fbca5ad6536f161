namespace BelneVel.Controls.MessageBox
{
    /// <summary>
    /// Specifies the message box icon that is displayed.
    /// </summary>
    public enum LandaliaMessageBoxMessageType
    {
        /// <summary>
        /// The message box contains no symbols.
        /// </summary>
        None = 0,

        /// <summary>
        /// The message box contains a symbol consisting of a red icon that indicates a stop.
        /// </summary>
        Error,

        /// <summary>
        /// The message box contains a symbol consisting of an orange icon with an exclamation point.
        /// </summary>
        Warning,

        /// <summary>
        /// The message box contains a symbol consisting of a blue icon with a question mark.
        /// </summary>
        Question,

        /// <summary>
        /// The message box contains a symbol consisting of a green icon with «i».
        /// </summary>
        Info,
        Alert,
        Exclamation,
        ExclamationMark = Exclamation,
        Information = Info,

        /// <summary>
        /// Name of <see cref="Warning"/> the Update Manager's rollout import uses.
        /// </summary>
        Warn = Warning
    }
}
