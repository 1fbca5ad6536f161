/*
 * Wraps a native 4x4 transform matrix, as the sixteen-value constructor and the rotation and
 * translation accessors show, behind a managed HandleRef and an ownership flag. Every operation
 * calls kcorePINVOKE and then checks SWIGPendingException, rethrowing any pending exception before
 * the result is used. Methods that yield a matrix, vector or rotation wrap the returned pointer in
 * a new owning object, so the caller must dispose those results as well. Only owning instances
 * delete their native object, at most once, through Dispose or the finalizer. Matrix3x3, Vector3
 * and Quaterniond arguments are passed by their getCPtr handles.
 */
namespace LANDALIA.klib.kcore
{

    using System;
    using System.Runtime.InteropServices;

    public class HMatrix : IDisposable
    {
        /// <summary>
        /// Native pointer paired with this wrapper; HandleRef keeps the wrapper from being
        /// collected while a native call that uses it is still running. It is zeroed once the
        /// wrapper is disposed.
        /// </summary>
        private HandleRef swigCPtr;
        /// <summary>
        /// True only when this wrapper must delete the native object; it is cleared before the
        /// delete so the delete can run at most once.
        /// </summary>
        private bool swigCMemOwnBase;

        /// <summary>
        /// Adopts an existing native pointer, and cMemoryOwn decides whether Dispose deletes it.
        /// The public constructors and every method that returns a wrapper pass true.
        /// </summary>
        internal HMatrix(IntPtr cPtr, bool cMemoryOwn)
        {
            swigCMemOwnBase = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        /// <summary>
        /// Null maps to a zero handle instead of throwing, so a null argument reaches the native
        /// call as a null pointer.
        /// </summary>
        internal static HandleRef getCPtr(HMatrix obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        /// <summary>
        /// Covers wrappers that were never disposed: it runs the same release path, so an owned
        /// native object is still deleted.
        /// </summary>
        ~HMatrix()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // The native object has already been released, so a finalizer run would have nothing
            // to do.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The lock lets a Dispose call and a finalizer run see the pointer and flag in a
            // consistent state.
            lock (this)
            {
                if (swigCPtr.Handle != IntPtr.Zero)
                {
                    if (swigCMemOwnBase)
                    {
                        // Cleared first so that even if delete_HMatrix throws, no later call tries
                        // to delete the same pointer again.
                        swigCMemOwnBase = false;
                        kcorePINVOKE.delete_HMatrix(swigCPtr);
                    }
                    // The handle is zeroed for owned and borrowed pointers alike, so every later
                    // Dispose does nothing.
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
            }
        }

        /// <summary>
        /// Each public constructor creates the native object, wraps it as owned through the
        /// internal constructor, and only then throws any pending exception; the wrapper already
        /// exists at that point, so its finalizer still runs Dispose on it.
        /// </summary>
        public HMatrix() : this(kcorePINVOKE.new_HMatrix__SWIG_0(), true)
        {
            if (kcorePINVOKE.SWIGPendingException.Pending)
            {
                throw kcorePINVOKE.SWIGPendingException.Retrieve();
            }
        }

        /// <summary>
        /// The three offsets and three angles are passed unchanged and in this order; the Rad
        /// suffix matches getRxRad, getRyRad and getRzRad.
        /// </summary>
        public HMatrix(double x, double y, double z, double RxRad, double RyRad, double RzRad) : this(kcorePINVOKE.new_HMatrix__SWIG_1(x, y, z, RxRad, RyRad, RzRad), true)
        {
            if (kcorePINVOKE.SWIGPendingException.Pending)
            {
                throw kcorePINVOKE.SWIGPendingException.Retrieve();
            }
        }

        public HMatrix(Matrix3x3 rot, Vector3 tr) : this(kcorePINVOKE.new_HMatrix__SWIG_2(Matrix3x3.getCPtr(rot), Vector3.getCPtr(tr)), true)
        {
            if (kcorePINVOKE.SWIGPendingException.Pending)
            {
                throw kcorePINVOKE.SWIGPendingException.Retrieve();
            }
        }

        public HMatrix(Quaterniond q, Vector3 tr) : this(kcorePINVOKE.new_HMatrix__SWIG_3(Quaterniond.getCPtr(q), Vector3.getCPtr(tr)), true)
        {
            if (kcorePINVOKE.SWIGPendingException.Pending)
            {
                throw kcorePINVOKE.SWIGPendingException.Retrieve();
            }
        }

        /// <summary>
        /// Takes all sixteen entries and passes them to the native side in order from r00 to r33.
        /// </summary>
        public HMatrix(double r00, double r01, double r02, double r03, double r10, double r11, double r12, double r13, double r20, double r21, double r22, double r23, double r30, double r31, double r32, double r33) : this(kcorePINVOKE.new_HMatrix__SWIG_4(r00, r01, r02, r03, r10, r11, r12, r13, r20, r21, r22, r23, r30, r31, r32, r33), true)
        {
            if (kcorePINVOKE.SWIGPendingException.Pending)
            {
                throw kcorePINVOKE.SWIGPendingException.Retrieve();
            }
        }

        public string toString()
        {
            string ret = kcorePINVOKE.HMatrix_toString(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// row and col are forwarded without any managed range check, so bounds handling is left to
        /// the native side.
        /// </summary>
        public double get(uint row, uint col)
        {
            double ret = kcorePINVOKE.HMatrix_get(swigCPtr, row, col);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Sends the write to the native side and wraps the pointer it returns in a new owning
        /// HMatrix, which the caller should dispose.
        /// </summary>
        public HMatrix set(uint row, uint col, double val)
        {
            HMatrix ret = new HMatrix(kcorePINVOKE.HMatrix_set(swigCPtr, row, col, val), true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public void setIdentity()
        {
            kcorePINVOKE.HMatrix_setIdentity(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Returns a fresh owning matrix, whereas setIdentity returns nothing and acts on the
        /// instance it is called on.
        /// </summary>
        public static HMatrix Identity()
        {
            HMatrix ret = new HMatrix(kcorePINVOKE.HMatrix_Identity(), true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public HMatrix transpose()
        {
            HMatrix ret = new HMatrix(kcorePINVOKE.HMatrix_transpose(swigCPtr), true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public HMatrix inverse()
        {
            HMatrix ret = new HMatrix(kcorePINVOKE.HMatrix_inverse(swigCPtr), true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// getCPtr turns a null mat into a zero handle, so null is not rejected on the managed
        /// side.
        /// </summary>
        public HMatrix multiply(HMatrix mat)
        {
            HMatrix ret = new HMatrix(kcorePINVOKE.HMatrix_multiply__SWIG_0(swigCPtr, HMatrix.getCPtr(mat)), true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// In the vector overload the result comes back as an owning Vector3 that the caller
        /// disposes.
        /// </summary>
        public Vector3 multiply(Vector3 vec)
        {
            Vector3 ret = new Vector3(kcorePINVOKE.HMatrix_multiply__SWIG_1(swigCPtr, Vector3.getCPtr(vec)), true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// getX, getY, getZ and the three Rad getters each make a separate native call and
        /// exception check, so reading all six costs six round trips.
        /// </summary>
        public double getX()
        {
            double ret = kcorePINVOKE.HMatrix_getX(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public double getY()
        {
            double ret = kcorePINVOKE.HMatrix_getY(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public double getZ()
        {
            double ret = kcorePINVOKE.HMatrix_getZ(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public double getRxRad()
        {
            double ret = kcorePINVOKE.HMatrix_getRxRad(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public double getRyRad()
        {
            double ret = kcorePINVOKE.HMatrix_getRyRad(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public double getRzRad()
        {
            double ret = kcorePINVOKE.HMatrix_getRzRad(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// The rotation part comes back wrapped as an owning Matrix3x3 that the caller disposes.
        /// </summary>
        public Matrix3x3 getRotationMatrix()
        {
            Matrix3x3 ret = new Matrix3x3(kcorePINVOKE.HMatrix_getRotationMatrix(swigCPtr), true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public Vector3 getTranslation()
        {
            Vector3 ret = new Vector3(kcorePINVOKE.HMatrix_getTranslation(swigCPtr), true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Like set, this wraps the native result in a new owning HMatrix; a null tr is sent as a
        /// zero handle.
        /// </summary>
        public HMatrix setTranslation(Vector3 tr)
        {
            HMatrix ret = new HMatrix(kcorePINVOKE.HMatrix_setTranslation(swigCPtr, Vector3.getCPtr(tr)), true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Same pattern as setTranslation, applied to the rotation part, with rot passed by its
        /// handle.
        /// </summary>
        public HMatrix setRotation(Matrix3x3 rot)
        {
            HMatrix ret = new HMatrix(kcorePINVOKE.HMatrix_setRotation(swigCPtr, Matrix3x3.getCPtr(rot)), true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

    }

}
