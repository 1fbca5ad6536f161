/*
 * Wraps a native component-error object in a managed handle so C# code can create, copy and free
 * it. Each public constructor calls a native factory and adopts the returned pointer as owned. It
 * then rethrows any error that the native call left pending. Dispose or the finalizer frees the
 * pointer once, and swigRelease hands it to another owner instead. The class does not derive from
 * System.Exception, so C# code cannot throw it directly.
 */
namespace LANDALIA.klib.kcomponent {

using System;
using System.Runtime.InteropServices;

public class ComponentException : IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// True while this wrapper is responsible for deleting the native object; swigRelease and Dispose
  /// clear it.
  /// </summary>
  protected bool swigCMemOwn;

  internal ComponentException(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static System.Runtime.InteropServices.HandleRef getCPtr(ComponentException obj) {
    // A null wrapper maps to a zero handle, so native code receives a null pointer instead of
    // managed code failing on a null reference.
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Ownership is cleared before Dispose runs, so Dispose only zeroes this wrapper's handle and the
  /// native object lives on for whoever takes the returned HandleRef. A wrapper that never owned
  /// its object throws instead.
  /// </summary>
  internal static System.Runtime.InteropServices.HandleRef swigRelease(ComponentException obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new global::System.ApplicationException("Cannot release ownership as memory is not owned");
      global::System.Runtime.InteropServices.HandleRef ptr = obj.swigCPtr;
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
    }
  }

  ~ComponentException() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Clearing the flag before the native delete and zeroing the handle afterwards make this
    // idempotent. A second Dispose, or the finalizer after one, finds a zero handle and deletes
    // nothing.
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kcomponentPINVOKE.delete_ComponentException(swigCPtr);
        }
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
    }
  }

  public ComponentException() : this(kcomponentPINVOKE.new_ComponentException__SWIG_0(), true) {
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  public ComponentException(string message) : this(kcomponentPINVOKE.new_ComponentException__SWIG_1(message), true) {
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A null other is passed on as a zero pointer; how the native copy treats that is decided in
  /// native code.
  /// </summary>
  public ComponentException(ComponentException other) : this(kcomponentPINVOKE.new_ComponentException__SWIG_2(ComponentException.getCPtr(other)), true) {
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
