// Stand-in for WiX DTF Microsoft.Deployment.WindowsInstaller (not served as a package, wraps the native msi.dll): only the members this code calls.
namespace Microsoft.Deployment.WindowsInstaller
{
    public enum DatabaseOpenMode
    {
        ReadOnly = 0,
        Transact = 1,
        Direct = 2,
        Create = 3,
        CreateDirect = 4
    }
}
