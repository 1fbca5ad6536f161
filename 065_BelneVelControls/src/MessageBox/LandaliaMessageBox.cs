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
    }
}
