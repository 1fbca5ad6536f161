/*
 * Wraps a native member function object as a MemberFunctionCallbackObject: execute also passes a
 * self Value, so the native call sees the receiver alongside scope and arguments, and the result
 * comes back as an owning Value.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class FunctionRx : MemberFunctionCallbackObject {
  internal FunctionRx(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionRx_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal static HandleRef getCPtr(FunctionRx obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The ownership flag is cleared before the native delete, so the delete runs at most once for
  /// this class.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_FunctionRx(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public FunctionRx() : this(kkinPINVOKE.new_FunctionRx(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionRx createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionRx_createRef();
    FunctionRx ret = (cPtr == IntPtr.Zero) ? null : new FunctionRx(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, Value self, ValueRefVector values) {
    // self is converted with Value.getCPtr and sent in the same call, between scope and the
    // argument vector; a zero result pointer gives null.
    IntPtr cPtr = kkinPINVOKE.FunctionRx_execute(swigCPtr, Scope.getCPtr(scope), Value.getCPtr(self), ValueRefVector.getCPtr(values));
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
