/*
 * Declares an 8-byte native layout for exception_ptr. Its copy and destroy helpers each hand their
 * pointers straight to SwigUtils functions.
 */
namespace std
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    internal struct exception_ptr
    {
        [SpecialName]
        public static unsafe void MarshalCopy(exception_ptr* target, exception_ptr* source)
        {
            BelneVel.ManagedKernelSystem.Math.SwigUtils.__ExceptionPtrCopy(target, source);
        }
        
        [SpecialName]
        public static unsafe void MarshalDestroy(exception_ptr* target)
        {
            BelneVel.ManagedKernelSystem.Math.SwigUtils.__ExceptionPtrDestroy(target);
        }
    }
}
