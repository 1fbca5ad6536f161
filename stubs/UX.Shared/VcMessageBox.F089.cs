// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Windows;

namespace TelveVo.UX.Shared
{
    public partial class VcMessageBox
    {
        /// <summary>Shows the message with a "never ask again" choice when asked for; here the plain WPF message box.</summary>
        public static MessageBoxResult Show(string msg, string titel, MessageBoxButton vcMBButtons, MessageBoxImage vcMBIcon, bool isNeverAsk, object obj)
            => Show(msg, titel, vcMBButtons, vcMBIcon);
    }
}
