/*
 * Every member is a single native call over the handle, followed by a rethrow of any exception the
 * native side left pending. None keeps managed state, so each read returns the native object's
 * value at that moment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kcollisionutils {

public partial class CollisionCheckTermination {
  public void terminate() {
    kcollisionutilsPINVOKE.CollisionCheckTermination_terminate(swigCPtr);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
  }
  public bool isTerminated() {
    // The answer comes straight from the native object, with no cached managed copy.
    bool ret = kcollisionutilsPINVOKE.CollisionCheckTermination_isTerminated(swigCPtr);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public int getNumCollisionChecks() {
    int ret = kcollisionutilsPINVOKE.CollisionCheckTermination_getNumCollisionChecks(swigCPtr);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public double getSecondsLeft() {
    double ret = kcollisionutilsPINVOKE.CollisionCheckTermination_getSecondsLeft(swigCPtr);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public LANDALIA.klib.kgeo.StringVector getNamesA() {
    IntPtr cPtr = kcollisionutilsPINVOKE.CollisionCheckTermination_getNamesA(swigCPtr);
    // Each call returns a new StringVector wrapper marked as owner of the pointer it received, or
    // null for a zero pointer.
    LANDALIA.klib.kgeo.StringVector ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.StringVector(cPtr, true);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public LANDALIA.klib.kgeo.StringVector getNamesB() {
    IntPtr cPtr = kcollisionutilsPINVOKE.CollisionCheckTermination_getNamesB(swigCPtr);
    // Handled the same way as getNamesA: a fresh owning wrapper per call, or null when the native
    // side returns a zero pointer.
    LANDALIA.klib.kgeo.StringVector ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.StringVector(cPtr, true);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
