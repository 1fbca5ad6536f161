/*
 * Holds a handle to a native object and an ownership flag. The object is freed through Dispose or
 * the finalizer only when the flag is set. execute forwards the Scope and ValueRefVector handles
 * to the native call, wraps a non-zero result in an owning Value, and rethrows any exception the
 * native side left pending.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

public class FunctionCallbackObject : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal FunctionCallbackObject(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FunctionCallbackObject obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FunctionCallbackObject() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Once the native object is released, the finalizer would only repeat a no-op Dispose, so it
    // is suppressed.
    System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // The flag is cleared before the delete, so a second Dispose call cannot free the object
        // again. The handle is zeroed whether or not this object owned it.
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kkinPINVOKE.delete_FunctionCallbackObject(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual Value execute(Scope scope, ValueRefVector values) {
    IntPtr cPtr = kkinPINVOKE.FunctionCallbackObject_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
