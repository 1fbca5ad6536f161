/*
 * Wraps a native composite structure by handle. createRef builds one from a kinematics structure,
 * and Dispose or the finalizer deletes it when the wrapper owns it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kcollisionutils {

/// <summary>
/// A kinematics structure whose links the collision list optimisation tests together.
/// </summary>
public class CompositeKinematicsStructure : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Protected rather than private, so a derived class can read or change ownership before the base
  /// Dispose runs.
  /// </summary>
  protected bool swigCMemOwn;

  internal CompositeKinematicsStructure(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CompositeKinematicsStructure obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, since Dispose suppresses finalization.
  /// </summary>
  ~CompositeKinematicsStructure() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Clearing ownership before the delete and zeroing the handle after keeps a second call from
  /// deleting again.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kcollisionutilsPINVOKE.delete_CompositeKinematicsStructure(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public static LANDALIA.klib.kcollisionutils.CompositeKinematicsStructure createRef(LANDALIA.klib.kkin.KinematicsStructure structure) {
    IntPtr cPtr = kcollisionutilsPINVOKE.CompositeKinematicsStructure_createRef(LANDALIA.klib.kkin.KinematicsStructure.getCPtr(structure));
    // A zero pointer gives null; otherwise the caller receives an owning wrapper. A null structure
    // argument reaches the native call as a zero handle.
    LANDALIA.klib.kcollisionutils.CompositeKinematicsStructure ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kcollisionutils.CompositeKinematicsStructure(cPtr, true);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
