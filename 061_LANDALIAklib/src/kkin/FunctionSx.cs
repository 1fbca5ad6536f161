/*
 * Wraps a native member function object for MemberFunctionCallbackObject, where execute receives a
 * self Value besides the Scope and argument vector. Calls pass through kkinPINVOKE, and each is
 * followed by a SWIGPendingException check that throws the retrieved exception when one is
 * pending.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class FunctionSx : MemberFunctionCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base gets the upcast pointer with ownership true regardless of cMemoryOwn; this flag
  /// governs only delete_FunctionSx.
  /// </summary>
  internal FunctionSx(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionSx_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FunctionSx obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_FunctionSx(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public FunctionSx() : this(kkinPINVOKE.new_FunctionSx(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionSx createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionSx_createRef();
    FunctionSx ret = (cPtr == IntPtr.Zero) ? null : new FunctionSx(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, Value self, ValueRefVector values) {
    // A null self or scope reaches native code as a zero pointer through getCPtr.
    IntPtr cPtr = kkinPINVOKE.FunctionSx_execute(swigCPtr, Scope.getCPtr(scope), Value.getCPtr(self), ValueRefVector.getCPtr(values));
    // A zero result yields null; otherwise the Value is constructed with ownership true.
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
