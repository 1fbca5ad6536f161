/*
 * Wraps a native Point3Hash object that managed code can create, free, or hand over to native
 * ownership. Disposal deletes the native object only while this wrapper owns it, and the finalizer
 * covers wrappers that are never disposed.
 */
namespace LANDALIA.klib.kdist {
using System;
using System.Runtime.InteropServices;

public class Point3Hash : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  internal Point3Hash(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Point3Hash obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Hands the native pointer to a new owner: it throws if this wrapper does not own it, clears
  /// ownership so Dispose only zeroes the handle without deleting, and returns the original handle.
  /// A null object yields a zero handle.
  /// </summary>
  internal static HandleRef swigRelease(Point3Hash obj) {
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

  ~Point3Hash() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // A zero handle means the object was already disposed or released, so nothing is freed
      // twice.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kdistPINVOKE.delete_Point3Hash(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public Point3Hash() : this(kdistPINVOKE.new_Point3Hash(), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
