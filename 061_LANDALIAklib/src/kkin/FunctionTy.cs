/*
 * Adapts a native member function object to MemberFunctionCallbackObject, handing scope, self and
 * arguments to native code in execute. Each kkinPINVOKE call is followed by a SWIGPendingException
 * check, and this class deletes only the raw pointer it owns, leaving the upcast pointer to the
 * base.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class FunctionTy : MemberFunctionCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal FunctionTy(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionTy_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FunctionTy obj) {
    // Null becomes a zero handle, letting native calls receive a null pointer.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The lock makes the handle check, flag reset and delete atomic, so concurrent or repeated calls
  /// delete at most once.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_FunctionTy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public FunctionTy() : this(kkinPINVOKE.new_FunctionTy(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionTy createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionTy_createRef();
    FunctionTy ret = (cPtr == IntPtr.Zero) ? null : new FunctionTy(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, Value self, ValueRefVector values) {
    IntPtr cPtr = kkinPINVOKE.FunctionTy_execute(swigCPtr, Scope.getCPtr(scope), Value.getCPtr(self), ValueRefVector.getCPtr(values));
    // A non-zero result becomes a Value constructed with ownership true; zero gives null.
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
