/*
 * Wraps a native CSplineCp spline through the spl pointer, forwarding the blending flag, the
 * blending tuning parameters and the motion node count to it, and exposes the same pointer as its
 * CSplineBase base type for other wrapper code.
 */
using System;
using BelneVel.KernelSystemWrapper.Math;
using BelneVel.KernelSystemWrapper.Spline;
using System.Runtime.InteropServices;

namespace BelneVel.KernelSystem83.Spline
{
    public class SplineInterpolator : ISplineInterpolator
    {
        private unsafe CSplineCp* spl;
        private BelneVel.KernelSystem83.Mada.Robot rob;

        /// <summary>
        /// Flag whether blending is active
        /// </summary>
        public virtual unsafe void SetBlendingFlag(bool blendingFlag)
        {
            spl->setBlendingFlag(blendingFlag);
        }
        
        /// <summary>
        /// Get blending flag
        /// </summary>
        public virtual unsafe Boolean GetBlendingFlag()
        {
            return spl->getBlendingFlag();
        }

        /// <summary>
        /// Set the tuning parameters for the spline blending
        /// </summary>
        public virtual unsafe void SetBlendingParams(SplineInterpolatorBlendingParams blendingParams)
        {
            // The managed parameters are copied into a fixed 24-byte unmanaged block, so their
            // marshaled size must stay within it; the finally frees the block even if the native
            // call throws.
            IntPtr ip = Marshal.AllocHGlobal(24);
            try
            {
                Marshal.StructureToPtr(blendingParams, ip, true);
                SplineBlendingParams* ptr = (SplineBlendingParams*)ip.ToPointer();
                spl->setBlendingParams(ptr);
            }
            finally
            {
                Marshal.FreeHGlobal(ip);
            }
        }

        public virtual unsafe UInt32 GetNumMotionNodes()
        {
            return (UInt32) spl->getNumMotionNodes();
        }

        internal unsafe CSplineBase* GetUnmanaged()
        {
            return (CSplineBase*) spl;
        }
    }
}
