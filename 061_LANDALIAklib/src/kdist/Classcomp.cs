/*
 * Wraps a native Classcomp object with an ownership flag. Unlike the other wrappers, it can hand
 * that ownership back to native code through swigRelease.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class Classcomp : global::System.IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// The flag is protected rather than private, so subclasses can read or clear it.
  /// </summary>
  protected bool swigCMemOwn;

  internal Classcomp(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Classcomp obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Gives up ownership and returns the live handle to the caller. It throws if this wrapper does
  /// not own the memory. The flag is cleared before Dispose runs, so Dispose only zeroes this
  /// wrapper's handle and does not delete the native object.
  /// </summary>
  internal static HandleRef swigRelease(Classcomp obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new global::System.ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  ~Classcomp() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kdistPINVOKE.delete_Classcomp(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public Classcomp() : this(kdistPINVOKE.new_Classcomp(), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
