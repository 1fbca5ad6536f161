/*
 * Declares an IUnknown-based COM interface of two methods. OnAnswer takes the same id and message
 * handle as OnConfirm, plus a 16-bit short answer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PrimaryInterOp.Cross3Krc
{
    [ComImport]
    [TypeIdentifier]
    [Guid("7BE9ABE2-B55A-11D4-913F-0050DA23487D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICKCallbackMessage
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnConfirm(
            [In] int nID,
            [In] int nMessageHandle);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnAnswer(
            [In] int nID,
            [In] int nMessageHandle,
            [In] short nAnswer);
    }
}
