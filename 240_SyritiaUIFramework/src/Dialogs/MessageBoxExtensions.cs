namespace Syritia.UIFramework.Dialogs
{
    /// <summary>
    /// Shorter forms of <see cref="IMessageBox.Show"/>.
    /// </summary>
    public static class MessageBoxExtensions
    {
        /// <summary>
        /// Shows a text without caption, with an OK button and no image.
        /// </summary>
        public static MessageBoxResult Show(this IMessageBox messageBox, string text)
        {
            return messageBox.Show(text, string.Empty);
        }
    }
}
