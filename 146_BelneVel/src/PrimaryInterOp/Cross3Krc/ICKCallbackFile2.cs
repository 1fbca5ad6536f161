/*
 * Declares an IUnknown-based COM interface whose first eleven methods repeat ICKCallbackFile's
 * members and signatures in the same order. OnRestore, OnSynchronizeMirror and OnAnalyseAll follow
 * them. Every method takes an int job id first and returns nothing to managed code, with the
 * HRESULT handled by the runtime.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PrimaryInterOp.Cross3Krc
{
    /// <summary>
    /// The shared members keep the same slots, so the first eleven vtable entries match
    /// ICKCallbackFile. The two interfaces still have separate Guids and no C# inheritance, so a
    /// class must list both to answer QueryInterface for each. New members belong after
    /// OnAnalyseAll.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("1959DD95-1CB8-435A-9573-2DA04F8A1357")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICKCallbackFile2
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSetAttribute(
            [In] int nJobId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnNameList(
            [In] int nJobId,
            [In, MarshalAs(UnmanagedType.Struct)] object varNames,
            [In, MarshalAs(UnmanagedType.Struct)] object varInfo);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnCreate(
            [In] int nJobId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnDelete(
            [In] int nJobId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnCopy(
            [In] int nJobId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnMove(
            [In] int nJobId);

        /// <summary>
        /// This takes sixteen positional arguments, all int except bstrName, in the same order as
        /// ICKCallbackFile. Swapping two int parameters still compiles but silently exchanges their
        /// values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnGetProperties(
            [In] int nJobId,
            [In] int nItemType,
            [In, MarshalAs(UnmanagedType.BStr)] string bstrName,
            [In] int nLowSize,
            [In] int nHighSize,
            [In] int nAttributes,
            [In] int nLowTimeCreated,
            [In] int nHighTimeCreated,
            [In] int nBiasCreated,
            [In] int nLowTimeAccess,
            [In] int nHighTimeAccess,
            [In] int nBiasAccess,
            [In] int nLowTimeModified,
            [In] int nHighTimeModified,
            [In] int nBiasModified,
            [In] int nEditMode);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnGetFullName(
            [In] int nJobId,
            [In, MarshalAs(UnmanagedType.BStr)] string bstrFullName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnGetKrcName(
            [In] int nJobId,
            [In, MarshalAs(UnmanagedType.BStr)] string bstrKrcName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnCopyMem2File(
            [In] int nJobId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnCopyFile2Mem(
            [In] int nJobId,
            [In, MarshalAs(UnmanagedType.Struct)] object varContents);

        /// <summary>
        /// The three members from here on exist only in this interface, so code holding an
        /// ICKCallbackFile reference cannot reach them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnRestore(
            [In] int nJobId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSynchronizeMirror(
            [In] int nJobId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnAnalyseAll(
            [In] int nJobId);
    }
}
