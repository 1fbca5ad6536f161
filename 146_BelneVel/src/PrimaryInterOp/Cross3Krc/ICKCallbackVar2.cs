/*
 * Declares an IUnknown-based COM interface of six methods, each keyed by an int nID. String values
 * arrive as BSTRs converted to string, and OnShowMultiVar's values arrive as a VARIANT converted
 * to object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PrimaryInterOp.Cross3Krc
{
    [ComImport]
    [TypeIdentifier]
    [Guid("71215721-0981-4C9A-8D81-34A913388BAA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICKCallbackVar2
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnShowVar(
            [In] int nID,
            [In, MarshalAs(UnmanagedType.BStr)] string bstrVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSetVar(
            [In] int nID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnEditVar(
            [In] int nID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSetInfo(
            [In] int nID,
            [In, MarshalAs(UnmanagedType.BStr)] string bstrVal);

        /// <summary>
        /// An empty VARIANT becomes null and a SAFEARRAY inside it becomes a .NET array, so check
        /// varVals for null and its runtime type before casting.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnShowMultiVar(
            [In] int nID,
            [In, MarshalAs(UnmanagedType.Struct)] object varVals);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSetMultiVar(
            [In] int nID);
    }
}
