// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Windows;

namespace TelveVo.UX.Shared
{
    public partial class VcMessageBox
    {
        public static MessageBoxResult Show(string msg, string titel)
            => Show(msg, titel, MessageBoxButton.OK, MessageBoxImage.None);

        public static MessageBoxResult Show(string msg, string titel, MessageBoxButton vcMBButtons)
            => Show(msg, titel, vcMBButtons, MessageBoxImage.None);

        /// <summary>An error or information message without an owner window.</summary>
        public static MessageBoxResult Show(string msg, bool isError)
            => Show(msg, isError, null);
    }
}
