/*
 * Wraps a native spline object behind ISplineInterpolator. Each call passes the object's pointer,
 * viewed as CSplineBase, into native code that sets or reads a blending flag, takes blending
 * parameters or reports a motion-node count. Flags cross the boundary as one-byte values, as the
 * MarshalAs attributes require. Blending parameters are copied into a temporary unmanaged block
 * that lasts only for one call.
 */
using System;
using System.Runtime.InteropServices;
using BelneVel.KernelSystem.Spline;
using BelneVel.ManagedKernelSystem.Mada;

namespace BelneVel.ManagedKernelSystem.Spline
{
    public class SplineInterpolator : BelneVel.KernelSystem.Spline.ISplineInterpolator
    {
        private unsafe CSplineCp* spl;
        private Robot rob;

        public virtual unsafe void SetBlendingFlag(
            [MarshalAs(UnmanagedType.U1)] bool blendingFlag)
        {
            Module1.wb((CSplineBase*)spl, blendingFlag);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool GetBlendingFlag()
        {
            return Module1.wc((CSplineBase*)spl);
        }

        /// <summary>
        /// The native block exists only during this call, and the finally frees it even when the
        /// native call throws. The native side must therefore copy the parameters rather than keep
        /// the pointer.
        /// </summary>
        public virtual unsafe void SetBlendingParams(SplineInterpolatorBlendingParams blendingParams)
        {
            // Allocate to native memory and copy
            IntPtr managed = Marshal.AllocHGlobal(
                sizeof(SplineBlendingParams));
            try
            {
                Marshal.StructureToPtr<SplineInterpolatorBlendingParams>(
                    blendingParams,
                    managed,
                    true); // true = free old data

                SplineBlendingParams* unmanaged =
                    (SplineBlendingParams*)managed.ToPointer();

                Module1.wd((CSplineBase*)spl, unmanaged);
            }
            finally
            {
                Marshal.FreeHGlobal(managed);
            }
        }

        public virtual unsafe UInt32 GetNumMotionNodes()
        {
            uint temp = (uint)Module1.wa((CSplineBase*)spl);
            return temp;
        }

        internal unsafe CSplineBase* GetUnmanaged()
        {
            return (CSplineBase*)spl;
        }
    }
}
