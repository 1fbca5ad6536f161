/*
 * Exposes a native member function object through MemberFunctionCallbackObject, sending creation,
 * execute and deletion through kkinPINVOKE. The base is handed an upcast pointer with ownership
 * true; this class keeps the raw pointer plus its own ownership flag and releases it before
 * calling base.Dispose.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class FunctionSz : MemberFunctionCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal FunctionSz(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionSz_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    // HandleRef keeps this wrapper from being collected while a native call using the pointer is
    // running.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FunctionSz obj) {
    // A null wrapper yields a zero handle rather than an exception.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_FunctionSz(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public FunctionSz() : this(kkinPINVOKE.new_FunctionSz(), true) {
    // The check follows the native constructor, turning a pending native error into a managed
    // exception.
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionSz createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionSz_createRef();
    FunctionSz ret = (cPtr == IntPtr.Zero) ? null : new FunctionSz(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, Value self, ValueRefVector values) {
    IntPtr cPtr = kkinPINVOKE.FunctionSz_execute(swigCPtr, Scope.getCPtr(scope), Value.getCPtr(self), ValueRefVector.getCPtr(values));
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
