/*
 * Declares an IUnknown-based COM interface of four methods, each taking one int nID and returning
 * nothing. A failing HRESULT reaches the caller when an implementer throws. Member order must be
 * kept, since callers bind by vtable slot.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PrimaryInterOp.Cross3Krc
{
    [ComImport]
    [TypeIdentifier]
    [Guid("0348A436-5E7D-465E-AA48-17A528F47997")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICKCallbackMotion
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnPtp(
            [In] int nID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnLin(
            [In] int nID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnPtpRel(
            [In] int nID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnLinRel(
            [In] int nID);
    }
}
