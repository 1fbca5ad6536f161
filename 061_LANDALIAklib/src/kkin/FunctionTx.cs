/*
 * Wraps a native member function object for MemberFunctionCallbackObject, whose execute takes a
 * self Value in addition to the Scope and argument vector. Creation, execute and deletion all go
 * through kkinPINVOKE, and Dispose frees this class's raw pointer before calling base.Dispose.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class FunctionTx : MemberFunctionCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base gets its upcast pointer with ownership true whatever cMemoryOwn is; the flag decides
  /// only whether delete_FunctionTx runs here.
  /// </summary>
  internal FunctionTx(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionTx_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FunctionTx obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_FunctionTx(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public FunctionTx() : this(kkinPINVOKE.new_FunctionTx(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionTx createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionTx_createRef();
    // A zero pointer yields null rather than a wrapper.
    FunctionTx ret = (cPtr == IntPtr.Zero) ? null : new FunctionTx(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, Value self, ValueRefVector values) {
    // Null arguments pass as zero pointers via getCPtr; a zero result returns null.
    IntPtr cPtr = kkinPINVOKE.FunctionTx_execute(swigCPtr, Scope.getCPtr(scope), Value.getCPtr(self), ValueRefVector.getCPtr(values));
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
