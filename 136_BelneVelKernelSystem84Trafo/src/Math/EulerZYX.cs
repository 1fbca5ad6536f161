using System;
using System.Runtime.InteropServices;
using BelneVel.KernelSystemWrapper.Math;

namespace BelneVel.KernelSystem84.Math
{
    /// <summary>
    /// Represents a Euler angle representation based on floats using the ZYX convention
    /// </summary>
    public class EulerZYX : IEulerZYX, IDisposable
    {
        /// <summary>
        /// Owns a native ml_CEulerZYX block that is released in Dispose.
        /// </summary>
        private unsafe ml_CEulerZYX* euler;

        /// <summary>
        /// Create a new EulerZYX class from an orientation
        /// </summary>
        /// <param name="ori">Orientation to build from</param>
        public unsafe EulerZYX(IOrientation ori)
        {
            // Requires ori to be the concrete Orientation type; any other IOrientation
            // implementation makes the cast throw InvalidCastException.
            euler = (ml_CEulerZYX*)Marshal.AllocHGlobal(sizeof(ml_CEulerZYX));
            *euler = new ml_CEulerZYX(((Orientation)ori).GetUnmanaged(), false);
        }

        /// <summary>
        /// Create a new EulerZYX class
        /// </summary>
        public unsafe EulerZYX()
        {
            // The raw AllocHGlobal memory must be overwritten with a constructed object before any
            // getter reads it.
            euler = (ml_CEulerZYX*)Marshal.AllocHGlobal(sizeof(ml_CEulerZYX));
            *euler = new ml_CEulerZYX();
        }

        /// <summary>
        /// Finalizer - releases the unmanaged euler angles
        /// </summary>
        ~EulerZYX()
        {
            Dispose(false);
        }

        /// <summary>
        /// Value of the Alpha-Angle
        /// </summary>
        public virtual unsafe double Alpha
        {
            // Alpha, Beta and Gamma map to the native A, B and C values in that order.
            get { return euler->getA(); }
        }

        /// <summary>
        /// Value of the Beta-Angle
        /// </summary>
        public virtual unsafe double Beta
        {
            get { return euler->getB(); }
        }

        /// <summary>
        /// Value of the Gamma-Angle
        /// </summary>
        public virtual unsafe double Gamma
        {
            get { return euler->getC(); }
        }

        /// <summary>
        /// Return the internal C*-pointer to access the MADA
        /// </summary>
        /// <returns></returns>
        /// <summary>
        /// A, B and C are the angles about Z, Y and X (Alpha, Beta, Gamma) in degrees.
        /// </summary>
        public virtual double A
        {
            get { return Alpha; }
        }

        public virtual double B
        {
            get { return Beta; }
        }

        public virtual double C
        {
            get { return Gamma; }
        }

        internal unsafe ml_CEulerZYX* GetUnmanaged()
        {
            return euler;
        }

        /// <summary>
        /// Return unmanaged euler ZYX object. Use with caution.
        /// </summary>
        /// <returns></returns>
        internal unsafe ml_CEulerZYX* GetUnmanagedPtr()
        {
            return euler;
        }

        /// <summary>
        /// Releases the unmanaged euler angles
        /// </summary>
        /// <param name="disposing">true when called from Dispose</param>
        protected virtual unsafe void Dispose(bool disposing)
        {
            // Clears the pointer after freeing, so a second Dispose frees nothing; this instance
            // must not be used after disposal.
            Marshal.FreeHGlobal((IntPtr)euler);
            euler = null;
        }

        /// <summary>
        /// Releases the unmanaged euler angles
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
