/*
 * Native-layout struct passed by ref to IAssemblyCache.QueryAssemblyInfo to be filled in.
 * Sequential layout keeps the field order that native code expects.
 */
using System.Runtime.InteropServices;

namespace BelneVel.DeploymentPackage.Installer.Gac
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct AssemblyInformation
    {
        #region Fields

        public int CbAssemblyInfo;

        public int AssemblyFlags;

        public long AssemblySizeInKB;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string CurrentAssemblyPath;

        public int CchBuf;

        #endregion
    }
}
