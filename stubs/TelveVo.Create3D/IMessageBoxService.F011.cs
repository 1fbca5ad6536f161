// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Windows;

namespace TelveVo.Create3D
{
    public partial interface IMessageBoxService
    {
        MessageBoxResult Show(string messageText, string caption, MessageBoxButton buttons, MessageBoxImage image, MessageBoxResult defaultResult);
    }
}
