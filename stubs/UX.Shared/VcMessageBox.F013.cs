// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Windows;

namespace TelveVo.UX.Shared
{
    public partial class VcMessageBox
    {
        /// <summary>The host's question with the error or the information icon.</summary>
        public static MessageBoxResult Show(string msg, string title, MessageBoxButton buttons, bool isError)
            => Show(msg, title, buttons, isError ? MessageBoxImage.Error : MessageBoxImage.Information);
    }
}
