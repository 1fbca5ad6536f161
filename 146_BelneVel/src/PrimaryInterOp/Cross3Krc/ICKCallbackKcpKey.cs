/*
 * Declares an IUnknown-based COM interface with four void methods, each taking only an int job id.
 * Callers bind by the Guid and reach methods by vtable slot in the order shown, so that order must
 * be kept.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PrimaryInterOp.Cross3Krc
{
    [ComImport]
    [TypeIdentifier]
    [Guid("ED21EC6A-E012-4B86-9892-B1EF6730612B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICKCallbackKcpKey
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnStart(
            [In] int nJobId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnStop(
            [In] int nJobId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnMove(
            [In] int nJobId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnMove6D(
            [In] int nJobId);
    }
}
