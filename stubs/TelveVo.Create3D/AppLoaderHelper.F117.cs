// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Windows;

namespace TelveVo.Create3D
{
    public static partial class AppLoaderHelper
    {
        /// <summary>Ends the host application with the given exit code (nothing to end when no application runs).</summary>
        public static void ExitApp(Application application, int exitCode)
        {
            application?.Shutdown(exitCode);
        }
    }
}
