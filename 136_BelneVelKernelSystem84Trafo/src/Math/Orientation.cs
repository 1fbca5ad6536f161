using System;
using BelneVel.KernelSystemWrapper.Math;
using System.Runtime.InteropServices;

namespace BelneVel.KernelSystem84.Math
{
    /// <summary>
    /// Represents an orientation
    /// </summary>
    public class Orientation : IOrientation, IDisposable
    {
        /// <summary>
        /// Owns its own native matrix block; the internal constructor copies its source, so this
        /// block is independent of the source.
        /// </summary>
        private unsafe ml_COriMatrix* orientation;

        /// <summary>
        /// internal constructor
        /// </summary>
        /// <param name="orientation">unmanaged orientation object</param>
        internal unsafe Orientation(ml_COriMatrix* orientation)
        {
            // Copies the matrix behind the given pointer into freshly allocated memory, so the
            // source, for example a Frame's interior, may outlive or predecease this object.
            this.orientation = (ml_COriMatrix*)Marshal.AllocHGlobal(sizeof(ml_COriMatrix));
            *this.orientation = new ml_COriMatrix(orientation);
        }

        /// <summary>
        /// Create a new Orientation class from a euler angle representation
        /// </summary>
        public unsafe Orientation(IEulerZYX euler)
        {
            // Requires euler to be the concrete EulerZYX type, otherwise the cast throws.
            orientation = (ml_COriMatrix*)Marshal.AllocHGlobal(sizeof(ml_COriMatrix));
            *orientation = new ml_COriMatrix(((EulerZYX)euler).GetUnmanaged());
        }

        /// <summary>
        /// Create a new orientation class
        /// </summary>
        public unsafe Orientation()
        {
            orientation = (ml_COriMatrix*)Marshal.AllocHGlobal(sizeof(ml_COriMatrix));
            *orientation = new ml_COriMatrix();
        }

        /// <summary>
        /// Finalizer - releases the unmanaged orientation
        /// </summary>
        /// <summary>
        /// The orientation of the ZYX Euler angles a, b, c in degrees.
        /// </summary>
        public unsafe Orientation(double a, double b, double c)
            : this()
        {
            NativeMath.Rotation(orientation, a, b, c);
        }

        ~Orientation()
        {
            Dispose(false);
        }

        /// <summary>
        /// Invert the orientation
        /// </summary>
        /// <summary>
        /// This orientation times the inverse of ori (which must be this library's Orientation).
        /// </summary>
        public virtual unsafe IOrientation MultiplyInverseOf(IOrientation ori)
        {
            Orientation result = new Orientation();
            ml_COriMatrix inverse = new ml_COriMatrix(((Orientation)ori).GetUnmanaged());
            inverse.invERT();
            NativeMath.Multiply((double*)result.GetUnmanaged(), (double*)orientation, (double*)&inverse);
            return result;
        }

        /// <summary>
        /// The matrix element at row index1 and column index2 (0 to 2).
        /// </summary>
        public virtual unsafe double this[int index1, int index2]
        {
            get { return ((double*)orientation)[(index1 * 3) + index2]; }
        }

        public virtual unsafe void Invert()
        {
            // Inverts in place; any Frame that handed out this Orientation is not updated by this
            // call, because the orientation is a copy.
            orientation->invERT();
        }

        /// <summary>
        /// Return the internal C*-pointer to access the MADA
        /// </summary>
        /// <returns></returns>
        internal unsafe ml_COriMatrix* GetUnmanaged()
        {
            return orientation;
        }

        /// <summary>
        /// Releases the unmanaged orientation
        /// </summary>
        /// <param name="disposing">true when called from Dispose</param>
        protected virtual unsafe void Dispose(bool disposing)
        {
            // Frees without a null check, so Dispose must run only once.
            Marshal.FreeHGlobal((IntPtr)orientation);
        }

        /// <summary>
        /// Releases the unmanaged orientation
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
