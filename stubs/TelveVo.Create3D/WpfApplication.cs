// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Windows;

namespace TelveVo.Create3D
{
    public static partial class WpfApplication
    {
        public static Window MainWindow
        {
            get { return Application.Current != null ? Application.Current.MainWindow : null; }
        }
    }
}
