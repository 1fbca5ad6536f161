/*
 * Declares a COM interface that is matched by its Guid. Each of its ten methods takes an int job
 * id first and returns nothing, so the runtime maps each call to an HRESULT. If a .NET implementer
 * throws, the COM caller gets a failing result.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PrimaryInterOp.Cross3Krc
{
    /// <summary>
    /// The interface derives from IUnknown rather than IDispatch, so callers reach methods by
    /// vtable slot in declaration order. Reordering, inserting or removing members shifts every
    /// later slot and breaks existing callers.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("E2FBF081-F29D-4DC1-96FF-4B3221208A5B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICKCallbackEdit
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnOpen(
            [In] int nJobId,
            [In] int nHandle);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnClose(
            [In] int nJobId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnGetProperties(
            [In] int nJobId,
            [In] int nLines,
            [In] EKCodeType eCodeType);

        /// <summary>
        /// varLines arrives as a VARIANT converted to object, so check its runtime type before
        /// casting.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnGetLines(
            [In] int nJobId,
            [In, MarshalAs(UnmanagedType.Struct)] object varLines);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnInsertLines(
            [In] int nJobId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnDeleteLines(
            [In] int nJobId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnReplaceLines(
            [In] int nJobId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnRedeclare(
            [In] int nJobId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnOpenCloseRedeclare(
            [In] int nJobId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSelectLine(
            [In] int nJobId);
    }
}
