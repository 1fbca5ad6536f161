/*
 * Wraps a native orderIS object that managed code can create, dispose, or hand over to native
 * ownership through swigRelease. The finalizer disposes wrappers that are never disposed
 * explicitly.
 */
namespace LANDALIA.klib.kdist {
using System;
using System.Runtime.InteropServices;

public class orderIS : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  internal orderIS(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(orderIS obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Ownership transfer: throws when this wrapper does not own the pointer, otherwise clears the
  /// flag so the following Dispose only zeroes the handle, and returns the original handle. A null
  /// argument yields a zero handle.
  /// </summary>
  internal static HandleRef swigRelease(orderIS obj) {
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

  ~orderIS() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // A zeroed handle marks a disposed or released wrapper, so nothing is deleted twice.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kdistPINVOKE.delete_orderIS(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public orderIS() : this(kdistPINVOKE.new_orderIS(), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
