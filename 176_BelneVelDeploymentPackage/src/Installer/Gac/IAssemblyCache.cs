/*
 * COM import of an IUnknown-based interface. COM methods map to vtable slots in declaration order,
 * so the Dummy members only reserve slots and fix QueryAssemblyInfo's position.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace BelneVel.DeploymentPackage.Installer.Gac
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("e707dcde-d1cd-11d2-bab9-00c04f8eceae")]
    internal interface IAssemblyCache
    {
        #region Public Methods and Operators

        int Dummy1();

        /// <summary>
        /// PreserveSig returns the native HRESULT as an int instead of throwing, so callers must
        /// check it themselves.
        /// </summary>
        [PreserveSig]
        int QueryAssemblyInfo(int flags, [MarshalAs(UnmanagedType.LPWStr)] string assemblyName, ref AssemblyInformation assemblyInfo);

        int Dummy2();

        int Dummy3();

        int Dummy4();

        #endregion
    }
}
