using System.Runtime.InteropServices;

namespace BelneVel.DeploymentPackage.Installer.Gac
{
    /// <summary>
    /// Api external imports for GAC
    /// </summary>
    internal class GacApi
    {
        /// <summary>
        /// Creates the assembly cache.
        /// </summary>
        /// <param name="assemblyCache">The assembly cache.</param>
        /// <param name="reserved">The reserved.</param>
        /// <returns>DllImport Method</returns>
        [DllImport("fusion.dll")]
        internal static extern int CreateAssemblyCache(out IAssemblyCache assemblyCache, int reserved);
    }
}
