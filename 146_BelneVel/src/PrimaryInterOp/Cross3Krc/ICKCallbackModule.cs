/*
 * Declares an IUnknown-based COM interface of six methods whose calls carry an int job id first.
 * OnGetProperties packs counts, flags, strings and enum states into eighteen positional arguments.
 * The list methods pass VARIANTs converted to object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PrimaryInterOp.Cross3Krc
{
    [ComImport]
    [TypeIdentifier]
    [Guid("15889685-2BE3-4509-8AE9-9849C344FB42")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICKCallbackModule
    {
        /// <summary>
        /// The eight bool parameters carry no MarshalAs, so in a COM interface they use the default
        /// VARIANT_BOOL form, which is two bytes wide with true as -1. Changing that marshaling
        /// makes the argument layout disagree with what the caller passes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnGetProperties(
            [In] int nJobId,
            [In] EKSourceType eSourceType,
            [In] int nDataSize,
            [In] int nSourceSize,
            [In] int nSonCounter,
            [In] int nRelease,
            [In] bool bPredefined,
            [In] bool bOldParent,
            [In] bool bParent,
            [In] bool bVisible,
            [In] bool bReadable,
            [In] bool bErrors,
            [In] bool bChanged,
            [In] bool bHasData,
            [In, MarshalAs(UnmanagedType.BStr)] string bstrUser,
            [In, MarshalAs(UnmanagedType.BStr)] string bstrComment,
            [In] EKItemState eItemState0,
            [In] EKItemState eItemState1);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSetProperties(
            [In] int nJobId);

        /// <summary>
        /// bstrValue arrives as a BSTR converted to string, and a null BSTR becomes a null string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnGetUserAttribute(
            [In] int nJobId,
            [In, MarshalAs(UnmanagedType.BStr)] string bstrValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSetUserAttribute(
            [In] int nJobId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnUserAttributesList(
            [In] int nJob,
            [In, MarshalAs(UnmanagedType.Struct)] object varNames,
            [In, MarshalAs(UnmanagedType.Struct)] object varValues);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnModuleDependenciesList(
            [In] int nJobId,
            [In, MarshalAs(UnmanagedType.Struct)] object varDependencies);
    }
}
