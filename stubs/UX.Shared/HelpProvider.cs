// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Diagnostics;

namespace TelveVo.UX.Shared
{
    /// <summary>The host's help: opens help pages in the system's browser.</summary>
    public class HelpProvider
    {
        public static HelpProvider Instance { get; } = new HelpProvider();

        /// <summary>Opens the page (a URL or a local file) with the program the system gives it.</summary>
        public void OpenWebPage(string url)
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }
}
