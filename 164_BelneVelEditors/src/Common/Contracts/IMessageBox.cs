namespace BelneVel.Editors.Common.Contracts
{
    /// <summary>
    ///     Defines a contract for showing messages.
    /// </summary>
    public interface IMessageBox
    {
        /// <summary>
        /// The boolean result suits yes/no or OK answers; use the overload with buttons when more
        /// outcomes are needed.
        /// </summary>
        bool Show(string message, string title, MessageType type);

        bool Show(string message, MessageType type);

        /// <summary>
        /// Returns which button the user chose.
        /// </summary>
        MessageResult Show(string message, string title, MessageType type, MessageButton buttons);
    }
}
