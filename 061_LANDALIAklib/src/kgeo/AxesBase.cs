/*
 * Holds a native set of centers paired with half-axes in a disposable .NET object whose calls
 * forward through kgeoPINVOKE to the pointer in swigCPtr. Derived classes such as Box and BoxSet
 * pass an upcast pointer to this base and keep their own pointer alongside it. Apart from
 * disposal, every native call is followed by a check that rethrows any pending native exception.
 */
namespace LANDALIA.klib.kgeo {
    using System;
    using System.Runtime.InteropServices;
    using LANDALIA.klib.kcore;

    public class AxesBase : IDisposable {
        private HandleRef swigCPtr;
        private bool swigCMemOwnBase;

        /// <summary>
        /// Stores the pointer as a HandleRef tied to this wrapper, so the wrapper cannot be
        /// collected while a native call using it is still running.
        /// </summary>
        internal AxesBase(IntPtr cPtr, bool cMemoryOwn) {
          swigCMemOwnBase = cMemoryOwn;
          swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(AxesBase obj) {
          return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        /// <summary>
        /// The finalizer runs only when Dispose was never called, because Dispose suppresses
        /// finalization after releasing the pointer.
        /// </summary>
        ~AxesBase() {
          Dispose(false);
        }

        public void Dispose() {
          Dispose(true);
          System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clearing the ownership flag before delete_AxesBase and zeroing the handle afterwards
        /// mean later calls find a zero handle and skip the delete; a non-owning wrapper just drops
        /// its handle.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
          lock(this) {
            if (swigCPtr.Handle != IntPtr.Zero) {
              if (swigCMemOwnBase) {
                swigCMemOwnBase = false;
                kgeoPINVOKE.delete_AxesBase(swigCPtr);
              }
              swigCPtr = new HandleRef(null, IntPtr.Zero);
            }
          }
        }

        public AxesBase() : this(kgeoPINVOKE.new_AxesBase__SWIG_0(), true) {
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        public AxesBase(Vector3s centers, OrthogonalAxesVector halfAxesSet) : this(kgeoPINVOKE.new_AxesBase__SWIG_1(Vector3s.getCPtr(centers), OrthogonalAxesVector.getCPtr(halfAxesSet)), true) {
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        public static AxesBase createRef(Vector3s centers, OrthogonalAxesVector halfAxesSet) {
          IntPtr cPtr = kgeoPINVOKE.AxesBase_createRef(Vector3s.getCPtr(centers), OrthogonalAxesVector.getCPtr(halfAxesSet));
          AxesBase ret = (cPtr == IntPtr.Zero) ? null : new AxesBase(cPtr, true);
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

        /// <summary>
        /// src is passed by its handle, so a null src reaches the native side as a zero pointer.
        /// </summary>
        public void add(AxesBase src) {
          kgeoPINVOKE.AxesBase_add(swigCPtr, AxesBase.getCPtr(src));
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        public uint getSize() {
          uint ret = kgeoPINVOKE.AxesBase_getSize(swigCPtr);
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

        /// <summary>
        /// Both this getter and getHalfAxesSet wrap whatever pointer comes back as owned, with no
        /// zero check, so they never return null.
        /// </summary>
        public Vector3s getCenters() {
          Vector3s ret = new Vector3s(kgeoPINVOKE.AxesBase_getCenters(swigCPtr), true);
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

        public OrthogonalAxesVector getHalfAxesSet() {
          OrthogonalAxesVector ret = new OrthogonalAxesVector(kgeoPINVOKE.AxesBase_getHalfAxesSet(swigCPtr), true);
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

    }

}
