/*
 * Wraps a native factory that turns a kgeo GeometricNode into a BoundingSphere proximity
 * structure. Disposing deletes the native factory only when this wrapper owns it, and a repeat
 * Dispose does nothing.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class IBoundingSphereFactory : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Cleared before the delete, so the native factory is deleted at most once.
  /// </summary>
  private bool swigCMemOwnBase;

  internal IBoundingSphereFactory(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IBoundingSphereFactory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IBoundingSphereFactory() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Locked so that the finalizer and Dispose cannot both release the handle.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kdistPINVOKE.delete_IBoundingSphereFactory(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Virtual, so a subclass can override it; this version returns null for a zero pointer and
  /// otherwise a BoundingSphere that owns its native object.
  /// </summary>
  public virtual BoundingSphere createProximityStructure(LANDALIA.klib.kgeo.GeometricNode gNode) {
    IntPtr cPtr = kdistPINVOKE.IBoundingSphereFactory_createProximityStructure(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode));
    BoundingSphere ret = (cPtr == IntPtr.Zero) ? null : new BoundingSphere(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
