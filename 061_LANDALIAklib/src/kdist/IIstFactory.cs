/*
 * Wraps a native factory that builds an InnerSphereTree proximity structure from a kgeo
 * GeometricNode. The wrapper deletes the native factory on Dispose or finalization only when it
 * owns it.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class IIstFactory : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Cleared before the native delete so it cannot run twice.
  /// </summary>
  private bool swigCMemOwnBase;

  internal IIstFactory(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IIstFactory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IIstFactory() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Locked so that a concurrent finalizer and Dispose do not both delete the factory.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kdistPINVOKE.delete_IIstFactory(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Virtual; this version returns null for a zero pointer and otherwise an owning InnerSphereTree
  /// wrapper.
  /// </summary>
  public virtual InnerSphereTree createProximityStructure(LANDALIA.klib.kgeo.GeometricNode gNode) {
    IntPtr cPtr = kdistPINVOKE.IIstFactory_createProximityStructure(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode));
    InnerSphereTree ret = (cPtr == IntPtr.Zero) ? null : new InnerSphereTree(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
