// Stand-in for WiX DTF Microsoft.Deployment.WindowsInstaller (not served as a package, wraps the native msi.dll): only the members this code calls.
using System;

namespace Microsoft.Deployment.WindowsInstaller
{
    public class InstallerException : Exception
    {
        public InstallerException(string message) : base(message)
        {
        }
    }
}
