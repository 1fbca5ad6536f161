/*
 * Struct describing an assembly, with fields kept in declared order for native interop.
 */
using System.Runtime.InteropServices;

namespace BelneVel.DeploymentPackage.OptionPackage.DuplicateFiles.Gac
{
    internal struct AssemblyInformation
    {
        public int CbAssemblyInfo;

        public int AssemblyFlags;

        public long AssemblySizeInKB;

        /// <summary>
        /// Marshalled as a pointer to a null-terminated UTF-16 string.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string CurrentAssemblyPath;

        public int CchBuf;
    }
}
