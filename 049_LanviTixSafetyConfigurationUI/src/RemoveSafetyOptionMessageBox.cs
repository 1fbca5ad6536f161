/*
 * Shows a Yes/No warning dialog, with header and text from the resource strings, through the
 * message box service taken from the Caliburn.Micro container, and reports whether the user
 * agreed.
 */
using System.Windows;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.UI.Properties;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.UI
{
    internal static class RemoveSafetyOptionMessageBox
    {
        public static bool UserConfirmsAcknowledgement()
        {
            var messageBoxService = IoC.Get<IMessageBoxService>();
            var messageBoxText = string.Format(Resources.RemoveSafetyOptionWarningDialogText);
            var messageBoxHeader = string.Format(Resources.RemoveSafetyOptionWarningDialogHeader);

            const MessageBoxButton button = MessageBoxButton.YesNo;
            const MessageBoxImage icon = MessageBoxImage.Warning;

            var result = messageBoxService.Show(messageBoxText, messageBoxHeader, button, icon);

            // Only a Yes result confirms; every other result returns false.
            return result == MessageBoxResult.Yes;
        }
    }
}
