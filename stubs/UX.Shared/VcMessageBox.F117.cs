// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Windows;

namespace TelveVo.UX.Shared
{
    public partial class VcMessageBox
    {
        /// <summary>Shows an error text with its title; here the plain WPF message box.</summary>
        public static MessageBoxResult ShowExceptionMessage(string msg, string title, MessageBoxButton buttons, MessageBoxImage image, MessageBoxResult defaultResult)
            => MessageBox.Show(msg, title, buttons, image, defaultResult);
    }
}
