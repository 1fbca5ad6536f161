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

        /// <summary>Whether the host's main window exists (false before the shell starts and after it closes).</summary>
        public static bool HasMainWindow => MainWindow != null;

        /// <summary>The splash screen while the host starts; null here, where the host shows none.</summary>
        public static ISplashScreen SplashScreen { get; set; }

        /// <summary>The host's WPF application.</summary>
        public static Application MainApplication => Application.Current;
    }
}
