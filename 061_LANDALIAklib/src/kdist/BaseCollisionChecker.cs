/*
 * Wraps a native collision checker reached through a HandleRef, and forwards every call to a
 * kdistPINVOKE entry point. After each call it checks SWIGPendingException and rethrows any error
 * that the native side queued. The swigCMemOwnBase flag decides whether Dispose or the finalizer
 * deletes the native object. The handle is zeroed afterwards, so a second Dispose does nothing.
 * Returned TestPairSet, Result and GeometricNode wrappers own their pointers, and a zero pointer
 * comes back as null.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class BaseCollisionChecker : global::System.IDisposable {
  /// <summary>
  /// Passing this to the HandleRef keeps the wrapper reachable during a native call, so the
  /// finalizer cannot delete the object while the call is still running.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// The flag is true when this wrapper must delete the native object. It is cleared before the
  /// delete call, so the delete runs at most once.
  /// </summary>
  private bool swigCMemOwnBase;

  internal BaseCollisionChecker(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(BaseCollisionChecker obj) {
    // A null wrapper becomes a zero handle, which is how null reaches native code.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~BaseCollisionChecker() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock keeps an explicit Dispose and the finalizer from both passing the handle check and
    // deleting twice.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kdistPINVOKE.delete_BaseCollisionChecker(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual bool determineCollisionState() {
    bool ret = kdistPINVOKE.BaseCollisionChecker_determineCollisionState(swigCPtr);
    // This check must run before returning. Otherwise a native error would be dropped and ret
    // would be handed back as if it were valid.
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void setTestPairSet(TestPairSet newTestPairSet) {
    kdistPINVOKE.BaseCollisionChecker_setTestPairSet(swigCPtr, TestPairSet.getCPtr(newTestPairSet));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual TestPairSet getTestPairSet() {
    IntPtr cPtr = kdistPINVOKE.BaseCollisionChecker_getTestPairSet(swigCPtr);
    // The wrapper is created with ownership set to true, so disposing it deletes the returned
    // native set.
    TestPairSet ret = (cPtr == IntPtr.Zero) ? null : new TestPairSet(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual Result getResult() {
    IntPtr cPtr = kdistPINVOKE.BaseCollisionChecker_getResult(swigCPtr);
    Result ret = (cPtr == IntPtr.Zero) ? null : new Result(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual LANDALIA.klib.kgeo.GeometricNode getBroadPhaseCollisionStructure(LANDALIA.klib.kgeo.Color color) {
    IntPtr cPtr = kdistPINVOKE.BaseCollisionChecker_getBroadPhaseCollisionStructure(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual LANDALIA.klib.kgeo.GeometricNode getNarrowPhaseCollisionStructure(LANDALIA.klib.kgeo.Color color) {
    IntPtr cPtr = kdistPINVOKE.BaseCollisionChecker_getNarrowPhaseCollisionStructure(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
