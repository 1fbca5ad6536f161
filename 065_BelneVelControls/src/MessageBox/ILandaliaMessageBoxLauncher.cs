using System.Windows;

#pragma warning disable SA1629 // Documentation text must end with a period

namespace BelneVel.Controls.MessageBox
{
    /// <summary>
    /// This class acts as an interface for the constructor of the <see cref="LandaliaMessageBox"/> class. It is used to create it and shows it with the right parameter.
    /// </summary>
    public interface ILandaliaMessageBoxLauncher
    {
        /// <summary>
        /// Shows a dialog with a message and ok as button.
        /// </summary>
        /// <param name="message">The message you want to show withing the dialog.</param>
        /// <param name="type">The type of the dialog.</param>
        /// <returns>The result of the dialog. It is 'OK'.</returns>
        LandaliaMessageBoxResult Show(string message, LandaliaMessageBoxMessageType type);

        /// <summary>
        /// Shows a dialog with a title, a message and ok as button.
        /// </summary>
        /// <param name="message">The message you want to show withing the dialog.</param>
        /// <param name="title">The title of the dialog.</param>
        /// <param name="type">The type of the dialog.</param>
        /// <returns>The result of the dialog. It is 'OK'.</returns>
        LandaliaMessageBoxResult Show(string message, string title, LandaliaMessageBoxMessageType type);

        /// <summary>
        /// Shows a dialog with a title, a message and ok as button.
        /// The AutomationId can be set for UI TestCase identification of the dialog.
        /// </summary>
        /// <param name="message">The message you want to show withing the dialog.</param>
        /// <param name="title">The title of the dialog.</param>
        /// <param name="type">The type of the dialog.</param>
        /// <param name="automationId">The automation id of the dialog.</param>
        /// <returns>The result of the dialog. It is 'OK'.</returns>
        LandaliaMessageBoxResult Show(string message, string title, LandaliaMessageBoxMessageType type, string automationId);

        /// <summary>
        /// Shows a dialog with a title, a message and buttons. The possibilities how many buttons and what they are..
        /// </summary>
        /// <param name="message">The message you want to show withing the dialog.</param>
        /// <param name="title">The title of the dialog.</param>
        /// <param name="type">The type of the dialog.</param>
        /// <param name="button">The switch setting of which buttons you want.</param>
        /// <returns>The result of the dialog. It is 'OK', 'Cancel', 'Yes' or 'No'.</returns>
        LandaliaMessageBoxResult Show(string message, string title, LandaliaMessageBoxMessageType type, LandaliaMessageBoxButton button);

        /// <summary>
        /// Shows a dialog with a title, a message and buttons which have custom text.
        /// </summary>
        /// <param name="message">The message you want to show withing the dialog.</param>
        /// <param name="title">The title of the dialog.</param>
        /// <param name="type">The type of the dialog.</param>
        /// <param name="yesButtonText">The custom text of the yes button.</param>
        /// <param name="noButtonText">The custom text of the no button.</param>
        /// <param name="cancelButtonText">The custom text of the cancel button.</param>
        /// <returns>The result of the dialog. It is 'OK', 'Cancel', 'Yes' or 'No'.</returns>
        LandaliaMessageBoxResult Show(string message, string title, LandaliaMessageBoxMessageType type, string yesButtonText, string noButtonText, string cancelButtonText);
 }
}
