/*
 * Holds a managed handle over a native IndexSet object whose only exposed operation is the static
 * isEqual. That method compares two IndexVector wrappers on the native side and rethrows any
 * pending exception. Instances own their native object and release it once, through Dispose or the
 * finalizer, with the ownership flag cleared before delete_IndexSet runs.
 */
namespace LANDALIA.klib.kcore
{

    using System;
    using System.Runtime.InteropServices;

    public class IndexSet : IDisposable
    {
        private HandleRef swigCPtr;
        private bool swigCMemOwnBase;

        internal IndexSet(IntPtr cPtr, bool cMemoryOwn)
        {
            swigCMemOwnBase = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(IndexSet obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        ~IndexSet()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (swigCPtr.Handle != IntPtr.Zero)
                {
                    if (swigCMemOwnBase)
                    {
                        swigCMemOwnBase = false;
                        kcorePINVOKE.delete_IndexSet(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
            }
        }
        
        /// <summary>
        /// Needs no IndexSet instance; null vectors reach the native comparison as zero handles
        /// through getCPtr, and the result is whatever the native side returns.
        /// </summary>
        public static bool isEqual(IndexVector a, IndexVector b)
        {
            bool ret = kcorePINVOKE.IndexSet_isEqual(IndexVector.getCPtr(a), IndexVector.getCPtr(b));
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// The only constructor; it creates an owned native object and throws any pending exception
        /// afterward.
        /// </summary>
        public IndexSet() : this(kcorePINVOKE.new_IndexSet(), true)
        {
            if (kcorePINVOKE.SWIGPendingException.Pending)
            {
                throw kcorePINVOKE.SWIGPendingException.Retrieve();
            }
        }

    }

}
