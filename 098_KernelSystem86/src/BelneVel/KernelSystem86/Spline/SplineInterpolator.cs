/*
 * Gives managed access to the native spline held in spl. Each method passes the pointer, cast to
 * CSplineBase*, to a Module1 function. Blending parameters are marshaled into a temporary
 * unmanaged buffer for the native call and released afterwards.
 */
namespace BelneVel.KernelSystem86.Spline
{
    using BelneVel.KernelSystem86.Mada;
    using BelneVel.KernelSystemWrapper.Mada;
    using BelneVel.KernelSystemWrapper.Spline;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    public class SplineInterpolator : ISplineInterpolator
    {
        private unsafe CSplineCp* spl;
        private Robot rob;

        public virtual unsafe void SetBlendingFlag([MarshalAs(UnmanagedType.U1)] bool blendingFlag)
        {
            Module1.td((CSplineBase*) this.spl, blendingFlag);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool GetBlendingFlag()
        {
            return Module1.te((CSplineBase*) this.spl);
        }

        public virtual unsafe void SetBlendingParams(SplineInterpolatorBlendingParams blendingParams)
        {
            // The 24-byte buffer must hold the marshaled SplineBlendingParams; it is freed in
            // finally even when marshaling or the native call throws.
            IntPtr p = Marshal.AllocHGlobal(24);
            try
            {
                Marshal.StructureToPtr(blendingParams, p, true);
                SplineBlendingParams* paramsPtr = (SplineBlendingParams*) p.ToPointer();
                Module1.tf((CSplineBase*) this.spl, paramsPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        public virtual unsafe uint GetNumMotionNodes()
        {
            return (uint) Module1.tc((CSplineBase*) this.spl);
        }

        internal unsafe CSplineBase* GetUnmanaged()
        {
            return (CSplineBase*) this.spl;
        }
    }
}
