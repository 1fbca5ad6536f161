/*
 * Wraps a native function object for FunctionCallbackObject, forwarding execute with a Scope and
 * argument vector through kkinPINVOKE. Wrappers from the public constructor and createRef are
 * marked as owning their native object, and Dispose deletes it at most once before calling
 * base.Dispose.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class FunctionTan : FunctionCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal FunctionTan(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionTan_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FunctionTan obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      // Both deleting and zeroing happen under the lock, so a later Dispose finds a zero handle
      // and skips the native delete.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_FunctionTan(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public FunctionTan() : this(kkinPINVOKE.new_FunctionTan(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionTan createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionTan_createRef();
    // Native code returning a zero pointer makes this return null.
    FunctionTan ret = (cPtr == IntPtr.Zero) ? null : new FunctionTan(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, ValueRefVector values) {
    IntPtr cPtr = kkinPINVOKE.FunctionTan_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    // A zero pointer gives null; otherwise the Value is constructed with ownership true.
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
