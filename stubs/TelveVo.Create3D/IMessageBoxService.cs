// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Windows;

namespace TelveVo.Create3D
{
    /// <summary>The host's message boxes.</summary>
    public partial interface IMessageBoxService
    {
        MessageBoxResult Show(string messageText, string caption, MessageBoxButton buttons, MessageBoxImage image);

        MessageBoxResult Show(Window owner, string messageText, string caption, MessageBoxButton buttons, MessageBoxImage image);

        MessageBoxResult Show(Window owner, string messageText, string caption, MessageBoxButton buttons, MessageBoxImage image, MessageBoxResult defaultResult);

        MessageBoxResult Show(string messageText, string caption, MessageBoxButton buttons, MessageBoxImage image, MessageBoxResult defaultResult);

        MessageBoxResult Show(string messageText, string caption, MessageBoxButton buttons);

        /// <summary>021's version: a message with the only answer it offers.</summary>
        MessageBoxResult Show(string messageText, string caption, MessageBoxResult result);

        /// <summary>Shows a plain message with an OK button.</summary>
        MessageBoxResult Show(string messageText);
    }
}
