/*
 * Adapts a native member function object to MemberFunctionCallbackObject: construction and
 * createRef give a native instance marked as owned, execute forwards scope, self and arguments,
 * and Dispose deletes the instance. Every kkinPINVOKE call is checked for a pending native
 * exception before returning.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class FunctionSy : MemberFunctionCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal FunctionSy(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionSy_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FunctionSy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// On a second call the zero handle skips the delete, but base.Dispose still runs again.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_FunctionSy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public FunctionSy() : this(kkinPINVOKE.new_FunctionSy(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionSy createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionSy_createRef();
    // A zero pointer returns null; otherwise the new wrapper is marked as owning the native
    // object.
    FunctionSy ret = (cPtr == IntPtr.Zero) ? null : new FunctionSy(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, Value self, ValueRefVector values) {
    IntPtr cPtr = kkinPINVOKE.FunctionSy_execute(swigCPtr, Scope.getCPtr(scope), Value.getCPtr(self), ValueRefVector.getCPtr(values));
    // The returned Value is constructed with ownership true over the native result.
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
