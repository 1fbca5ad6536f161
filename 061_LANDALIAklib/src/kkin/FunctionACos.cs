/*
 * Wraps a native object reached through kkinPINVOKE as a FunctionCallbackObject, and keeps its own
 * handle to the native pointer beside the base class's handle to the upcast pointer. The public
 * constructor and createRef create the native object and take ownership of it. execute forwards
 * the handles of a Scope and a ValueRefVector to the native call and wraps a non-zero result in a
 * Value that owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

public class FunctionACos : FunctionCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base always owns the upcast pointer it receives, while cMemoryOwn only decides whether
  /// this class deletes cPtr itself.
  /// </summary>
  internal FunctionACos(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionACos_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FunctionACos obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_FunctionACos(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // This runs after this class's pointer has been released and zeroed, so the derived delete
      // call always comes before the base one.
      base.Dispose(disposing);
    }
  }

  public FunctionACos() : this(kkinPINVOKE.new_FunctionACos(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionACos createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionACos_createRef();
    FunctionACos ret = (cPtr == IntPtr.Zero) ? null : new FunctionACos(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, ValueRefVector values) {
    IntPtr cPtr = kkinPINVOKE.FunctionACos_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
