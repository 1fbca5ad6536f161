using System.Windows;

namespace BelneVel
{
    /// <summary>
    /// The product's message box, used wherever a plain question or notice is shown.
    /// </summary>
    public static class LandaliaMessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return MessageBox.Show(messageBoxText, caption, button, icon);
        }

        /// <summary>
        /// A notice with an OK button and no symbol.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText, string caption)
        {
            return Show(messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.None);
        }
    }
}
