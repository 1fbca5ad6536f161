/*
 * Declares an IUnknown-based COM interface of three methods. OnAddMessage and OnAddDialog receive
 * TKMessage and TKDialog structures by pointer marked [In], so edits to them are not marshaled
 * back. OnSubMessage takes only an int handle.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PrimaryInterOp.Cross3Krc
{
    [ComImport]
    [TypeIdentifier]
    [Guid("7BE9ABE4-B55A-11D4-913F-0050DA23487D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICKConsumeMessage
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnAddMessage(
            [In] ref TKMessage pMessage);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSubMessage(
            [In] int nMessageHandle);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnAddDialog(
            [In] ref TKDialog pDialog);
    }
}
