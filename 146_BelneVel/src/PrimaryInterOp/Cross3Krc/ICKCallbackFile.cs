/*
 * Declares an IUnknown-based COM interface of eleven methods, each taking an int job id first.
 * Strings arrive as BSTRs converted to string. varNames, varInfo and varContents arrive as
 * VARIANTs converted to object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PrimaryInterOp.Cross3Krc
{
    /// <summary>
    /// Member order fixes the vtable layout, so new members can only go at the end. The Guid must
    /// stay unchanged for QueryInterface to find this interface. TypeIdentifier lets the runtime
    /// treat this type as equivalent to another declaration carrying the same Guid.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("92EDA326-5C30-4436-9512-861A78CE76D8")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICKCallbackFile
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
        /// If each Low/High pair holds the halves of one 64-bit value, rebuild it as ((long)high
        /// &lt;&lt; 32) | (uint)low. Without the uint cast, a low half of -1 sign-extends and sets
        /// all 32 high bits.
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

        /// <summary>
        /// An empty VARIANT becomes null, so test varContents before casting it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnCopyFile2Mem(
            [In] int nJobId,
            [In, MarshalAs(UnmanagedType.Struct)] object varContents);
    }
}
