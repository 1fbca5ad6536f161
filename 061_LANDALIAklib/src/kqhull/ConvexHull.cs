/*
 * Wraps a native convex hull object whose lifetime follows the usual handle pattern: Dispose or
 * the finalizer deletes it once if owned, then zeroes the handle. createRef takes no arguments and
 * returns an owning wrapper, or null for a zero pointer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kqhull {

/// <summary>
/// The convex hull computation of the native qhull library (created once at start to load the library).
/// </summary>
public class ConvexHull : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Protected rather than private, so subclasses can read or clear the ownership flag.
  /// </summary>
  protected bool swigCMemOwn;

  internal ConvexHull(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ConvexHull obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ConvexHull() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kqhullPINVOKE.delete_ConvexHull(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Any error the native constructor reported is thrown after the wrapper has been built.
  /// </summary>
  public static LANDALIA.klib.kqhull.ConvexHull createRef() {
    IntPtr cPtr = kqhullPINVOKE.ConvexHull_createRef();
    LANDALIA.klib.kqhull.ConvexHull ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kqhull.ConvexHull(cPtr, true);
    if (kqhullPINVOKE.SWIGPendingException.Pending) throw kqhullPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
