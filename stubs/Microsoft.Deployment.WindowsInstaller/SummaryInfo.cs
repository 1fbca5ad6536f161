// Stand-in for WiX DTF Microsoft.Deployment.WindowsInstaller (not served as a package, wraps the native msi.dll): only the members this code calls.
namespace Microsoft.Deployment.WindowsInstaller
{
    public class SummaryInfo
    {
        public string Author { get; internal set; }

        public string Title { get; internal set; }
    }
}
