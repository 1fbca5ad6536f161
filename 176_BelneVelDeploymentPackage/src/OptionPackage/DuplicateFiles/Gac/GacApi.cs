/*
 * Declares the fusion.dll CreateAssemblyCache import, which hands back an IAssemblyCache through
 * its out parameter.
 */
using System.Runtime.InteropServices;

namespace BelneVel.DeploymentPackage.OptionPackage.DuplicateFiles.Gac
{
    internal class GacApi
    {
        [DllImport("fusion.dll")]
        internal static extern int CreateAssemblyCache(out IAssemblyCache assemblyCache, int reserved);
    }
}
