using System;
using System.Runtime.InteropServices;
using BelneVel.KernelSystemWrapper.Math;

namespace BelneVel.KernelSystem84.Math
{
    /// <summary>
    /// Represents a 3 dimensional vector
    /// </summary>
    public class Vector3 : IVector3, IDisposable
    {
        /// <summary>
        /// Owns a native ml_CVector3 block; the internal constructor fills it with a bitwise copy.
        /// </summary>
        private unsafe ml_CVector3* vector;

        /// <summary>
        /// internal constructor
        /// </summary>
        /// <param name="vec">unmanaged ml_CVector3 class</param>
        internal unsafe Vector3(ml_CVector3* vec)
        {
            // Copies the source by value, so later changes to the source, such as a Frame, are not
            // reflected here.
            vector = (ml_CVector3*)Marshal.AllocHGlobal(sizeof(ml_CVector3));
            *vector = *vec;
        }

        /// <summary>
        /// Create a new vector
        /// </summary>
        public unsafe Vector3()
        {
            vector = (ml_CVector3*)Marshal.AllocHGlobal(sizeof(ml_CVector3));
            *vector = new ml_CVector3();
        }

        /// <summary>
        /// Finalizer - releases the unmanaged vector
        /// </summary>
        /// <summary>
        /// A new vector of the three components.
        /// </summary>
        public unsafe Vector3(double x, double y, double z)
            : this()
        {
            NativeMath.Vector(vector, x, y, z);
        }

        ~Vector3()
        {
            Dispose(false);
        }

        /// <summary>
        /// Value of X-Coordinate
        /// </summary>
        public virtual unsafe double X
        {
            get { return vector->getX(); }
        }
        
        /// <summary>
        /// Value of Y-Coordinate
        /// </summary>
        public virtual unsafe double Y
        {
            get { return vector->getY(); }
        }

        /// <summary>
        /// Value of Z-Coordinate
        /// </summary>
        public virtual unsafe double Z
        {
            get { return vector->getZ(); }
        }

        /// <summary>
        /// Value of the coordinate at the given index
        /// </summary>
        /// <returns></returns>
        public virtual unsafe double this[int index]
        {
            // The index is passed unchecked to the native indexer; 0, 1 and 2 correspond to X, Y
            // and Z.
            set { (*vector)[index] = value; }
            get { return (*vector)[index]; }
        }

        /// <summary>
        /// Return the unmanaged ml_CVector3 for internal method calls
        /// </summary>
        /// <returns></returns>
        internal unsafe ml_CVector3* GetUnmanaged()
        {
            return vector;
        }

        /// <summary>
        /// Return unmanaged vector 3 object. Use with caution.
        /// </summary>
        /// <returns></returns>
        internal unsafe ml_CVector3* GetUnmanagedPtr()
        {
            return vector;
        }

        /// <summary>
        /// Releases the unmanaged vector
        /// </summary>
        /// <param name="disposing">true when called from Dispose</param>
        protected virtual unsafe void Dispose(bool disposing)
        {
            // The null check only guards a failed allocation; the pointer is not cleared
            // afterwards, so a second Dispose frees it again.
            if (vector != null)
            {
                Marshal.FreeHGlobal((IntPtr)vector);
            }
        }

        /// <summary>
        /// Releases the unmanaged vector
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
