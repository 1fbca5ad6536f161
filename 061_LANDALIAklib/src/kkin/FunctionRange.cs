/*
 * Wraps a native function object as a FunctionCallbackObject; callers create it with the
 * constructor or createRef, run it with execute, and release it with Dispose.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class FunctionRange : FunctionCallbackObject {
  internal FunctionRange(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionRange_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal static HandleRef getCPtr(FunctionRange obj) {
    // Returns a zero handle for null so native calls get a null pointer.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_FunctionRange(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The native object is created first and wrapped with ownership, then the pending-exception
  /// check throws any native construction error.
  /// </summary>
  public FunctionRange() : this(kkinPINVOKE.new_FunctionRange(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Unlike the constructor, this can return null when native code yields a zero pointer.
  /// </summary>
  public static FunctionRange createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionRange_createRef();
    FunctionRange ret = (cPtr == IntPtr.Zero) ? null : new FunctionRange(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, ValueRefVector values) {
    IntPtr cPtr = kkinPINVOKE.FunctionRange_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    // The result is wrapped with its ownership flag set to true; a zero pointer gives null.
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
