/*
 * Presents a native function object through FunctionCallbackObject: the constructor and createRef
 * obtain a native instance marked as owned, execute forwards a Scope and ValueRefVector to it, and
 * Dispose deletes it. Each native call is followed by a SWIGPendingException check that throws the
 * retrieved exception when one is pending.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class FunctionSqrt : FunctionCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The derived pointer and flag are kept apart from the base's copy, so this layer deletes only
  /// the raw pointer it owns.
  /// </summary>
  internal FunctionSqrt(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionSqrt_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FunctionSqrt obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_FunctionSqrt(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public FunctionSqrt() : this(kkinPINVOKE.new_FunctionSqrt(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionSqrt createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionSqrt_createRef();
    FunctionSqrt ret = (cPtr == IntPtr.Zero) ? null : new FunctionSqrt(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, ValueRefVector values) {
    IntPtr cPtr = kkinPINVOKE.FunctionSqrt_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    // Zero gives null; any other pointer becomes a Value constructed with ownership true.
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
