// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public static partial class WpfApplication
    {
        /// <summary>Whether the host's main window exists (false before the shell starts and after it closes).</summary>
        public static bool HasMainWindow => MainWindow != null;
    }
}
