/*
 * Wraps a native factory that builds a CollisionStructure from a kgeo GeometricNode.
 * DistanceCalculatorFCL takes two of these factories and passes their handles through getCPtr.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class ICollisionStructureFactory : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Cleared before the native delete, so it runs once even if Dispose is called again.
  /// </summary>
  private bool swigCMemOwnBase;

  internal ICollisionStructureFactory(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Null becomes a zero handle, which is what DistanceCalculatorFCL passes on for a null factory.
  /// </summary>
  internal static HandleRef getCPtr(ICollisionStructureFactory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICollisionStructureFactory() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kdistPINVOKE.delete_ICollisionStructureFactory(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Virtual; this version wraps the returned pointer with ownership, or returns null when it is
  /// zero.
  /// </summary>
  public virtual CollisionStructure create(LANDALIA.klib.kgeo.GeometricNode node) {
    IntPtr cPtr = kdistPINVOKE.ICollisionStructureFactory_create(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(node));
    CollisionStructure ret = (cPtr == IntPtr.Zero) ? null : new CollisionStructure(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
