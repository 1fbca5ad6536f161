/*
 * Wraps a native factory object. Its static createDefaultRef returns a new owning Context, or null
 * when the native call gives a zero pointer. No factory instance is needed to call it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

/// <summary>
/// Creates a context holding the default functions and operators of the expression language.
/// </summary>
public class ContextDefaultFactory : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Protected rather than private, so subclasses can read or change whether Dispose deletes the
  /// native factory.
  /// </summary>
  protected bool swigCMemOwn;

  internal ContextDefaultFactory(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ContextDefaultFactory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ContextDefaultFactory() {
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
          kkinPINVOKE.delete_ContextDefaultFactory(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public static LANDALIA.klib.kkin.Context createDefaultRef() {
    IntPtr cPtr = kkinPINVOKE.ContextDefaultFactory_createDefaultRef();
    LANDALIA.klib.kkin.Context ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kkin.Context(cPtr, true);
    // If the native call set a pending exception, it is thrown here and ret is never returned. A
    // wrapper built in that case is left for its finalizer to free.
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
