namespace Syritia.UIFramework.Dialogs
{
    /// <summary>
    /// Shows a message to the user and returns the answer.
    /// </summary>
    public interface IMessageBox
    {
        MessageBoxResult Show(string text, string caption, MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.None);
    }
}
