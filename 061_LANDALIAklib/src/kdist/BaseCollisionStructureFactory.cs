/*
 * Wraps a native factory that builds collision structures from a GeometricNode. It holds the same
 * HandleRef and ownership flag as the other wrappers. Dispose deletes the native factory only
 * while the flag is set, then zeroes the handle. create passes the node's handle to native code,
 * then rethrows any pending native exception. It returns the structure as an owning opaque
 * shared-pointer wrapper.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class BaseCollisionStructureFactory : global::System.IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal BaseCollisionStructureFactory(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(BaseCollisionStructureFactory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~BaseCollisionStructureFactory() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kdistPINVOKE.delete_BaseCollisionStructureFactory(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual SWIGTYPE_p_std__shared_ptrT_void_t create(LANDALIA.klib.kgeo.GeometricNode node) {
    // The result wrapper is created with ownership true and without a zero check, so a zero native
    // pointer still yields a non-null object.
    SWIGTYPE_p_std__shared_ptrT_void_t ret = new SWIGTYPE_p_std__shared_ptrT_void_t(kdistPINVOKE.BaseCollisionStructureFactory_create(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(node)), true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
