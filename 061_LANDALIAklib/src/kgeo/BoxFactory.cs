/*
 * Offers static calls that build a box-shaped GeometricNode with a Material, either from a center
 * and half-axes or from an existing Box, plus a mesh variant that takes the same inputs as the
 * first. Each call returns an owning node wrapper, or null when the native side returns a zero
 * pointer, and rethrows any pending native exception. Instances exist only through the internal
 * constructor and hold a native pointer that is released on Dispose.
 */
namespace LANDALIA.klib.kgeo {
    using System;
    using System.Runtime.InteropServices;
    using LANDALIA.klib.kcore;

    public class BoxFactory : IDisposable {
        private HandleRef swigCPtr;
        protected bool swigCMemOwn;

        internal BoxFactory(IntPtr cPtr, bool cMemoryOwn) {
          swigCMemOwn = cMemoryOwn;
          swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(BoxFactory obj) {
          return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        /// <summary>
        /// Hands the native pointer to a caller that takes ownership. It throws if this wrapper
        /// does not own the memory, and clears the flag so the following Dispose only zeroes the
        /// handle without deleting. It then returns the saved pointer. A null object gives a zero
        /// handle.
        /// </summary>
        internal static HandleRef swigRelease(BoxFactory obj) {
          if (obj != null) {
            if (!obj.swigCMemOwn)
              throw new ApplicationException("Cannot release ownership as memory is not owned");
            HandleRef ptr = obj.swigCPtr;
            obj.swigCMemOwn = false;
            obj.Dispose();
            return ptr;
          } else {
            return new HandleRef(null, IntPtr.Zero);
          }
        }

        ~BoxFactory() {
          Dispose(false);
        }

        public void Dispose() {
          Dispose(true);
          System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Ownership is cleared before the delete, so a repeated call, including the finalizer,
        /// cannot delete twice.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
          lock(this) {
            if (swigCPtr.Handle != IntPtr.Zero) {
              if (swigCMemOwn) {
                swigCMemOwn = false;
                kgeoPINVOKE.delete_BoxFactory(swigCPtr);
              }
              swigCPtr = new HandleRef(null, IntPtr.Zero);
            }
          }
        }

        public static GeometricNode create(Vector3 center, OrthogonalAxes halfAxes, Material material) {
          IntPtr cPtr = kgeoPINVOKE.BoxFactory_create__SWIG_0(Vector3.getCPtr(center), OrthogonalAxes.getCPtr(halfAxes), Material.getCPtr(material));
          GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

        public static GeometricNode create(Box box, Material material) {
          IntPtr cPtr = kgeoPINVOKE.BoxFactory_create__SWIG_1(Box.getCPtr(box), Material.getCPtr(material));
          GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

        public static GeometricNode createMesh(Vector3 center, OrthogonalAxes halfAxes, Material material) {
          IntPtr cPtr = kgeoPINVOKE.BoxFactory_createMesh(Vector3.getCPtr(center), OrthogonalAxes.getCPtr(halfAxes), Material.getCPtr(material));
          GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

    }

}
