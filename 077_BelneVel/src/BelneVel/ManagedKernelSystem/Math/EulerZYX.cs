/*
 * Holds ZYX Euler angles in a native ml_CEulerZYX and exposes A, B and C as read-only values from
 * native getters. An instance can be built from an Orientation, from three angles, or empty. Frame
 * uses it to turn its orientation into angles, and Orientation uses it to build a matrix from
 * angles.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

using static BelneVel.ManagedKernelSystem.Math.SwigUtils;

namespace BelneVel.ManagedKernelSystem.Math 
{

    public class EulerZYX : global::System.IDisposable,  BelneVel.KernelSystem.Math.IEulerZYX {
        unsafe ml_CEulerZYX* euler;

        public unsafe EulerZYX( BelneVel.KernelSystem.Math.IOrientation ori)
        {
            ml_CEulerZYX* p = (ml_CEulerZYX*)@new(24u);
            try
            {
                // ori must be this library's Orientation, because its native matrix is passed to
                // Create. Any other IOrientation fails the cast.
                euler = (p != null) ? CEulerZYX_Create(p, ((BelneVel.ManagedKernelSystem.Math.Orientation)ori).GetUnmanaged(), false)
                : null;
            }
            catch
            {
                @delete(p, 24u);
                throw;
            }
        }
        /// <summary>
        /// The angles a (about Z), b (about Y) and c (about X) in degrees.
        /// </summary>
        public unsafe EulerZYX(double a, double b, double c)
        {
            ml_CEulerZYX* p = (ml_CEulerZYX*)@new(24u);
            euler = (p != null) ? CEulerZYX_Create(p, a, b, c) : null;
        }

        public unsafe EulerZYX()
        {
            ml_CEulerZYX* p = (ml_CEulerZYX*)@new(24u);
            try
            {
                // If Create throws, the block from @new is freed before rethrowing.
                euler = (p != null) ? CEulerZYX_Create(p)
                : null;
            }
            catch
            {
                @delete(p, 24u);
                throw;
            }
        }
        
        public virtual unsafe double A {
            get {
                return CEulerZYX_GetA(euler);
            }
        }
        
        public virtual unsafe double B {
            get {
                return CEulerZYX_GetB(euler);
            }
        }
        
        public virtual unsafe double C {
            get {
                return CEulerZYX_GetC(euler);
            }
        }

        /// <summary>
        /// This returns the same pointer as GetUnmanagedPtr. Orientation passes it to
        /// COriMatrix_Create.
        /// </summary>
        internal unsafe ml_CEulerZYX* GetUnmanaged()
        {
            return this.euler;
        }

        internal unsafe ml_CEulerZYX* GetUnmanagedPtr()
        {
            return this.euler;
        }

        unsafe void DisposeNative()
        {
            @delete(euler, 24u);
            euler = null;
        }

        unsafe void ReleaseNative()
        {
            @delete(euler, 24u);
            euler = null;
        }

        /// <summary>
        /// DisposeNative and ReleaseNative both free the pointer with size 24u and clear the field,
        /// so either branch leaves the object in the same state.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                DisposeNative();
            } else {
                ReleaseNative();
            }
        }
        public void Dispose() {
        	Dispose(true);
            global::System.GC.SuppressFinalize(this);
        }

    }
}
