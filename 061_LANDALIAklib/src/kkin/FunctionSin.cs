/*
 * Binds a native function object to FunctionCallbackObject; construction, execute and deletion all
 * cross into native code through kkinPINVOKE. Ownership is split: the base is handed an upcast
 * pointer with ownership true, and this class deletes its raw pointer only when swigCMemOwnDerived
 * is set.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class FunctionSin : FunctionCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal FunctionSin(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionSin_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    // HandleRef keeps this wrapper reachable for the duration of each P/Invoke call that uses
    // swigCPtr.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FunctionSin obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_FunctionSin(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public FunctionSin() : this(kkinPINVOKE.new_FunctionSin(), true) {
    // Runs after the native constructor so an error pending from it surfaces as a managed
    // exception.
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionSin createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionSin_createRef();
    FunctionSin ret = (cPtr == IntPtr.Zero) ? null : new FunctionSin(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, ValueRefVector values) {
    IntPtr cPtr = kkinPINVOKE.FunctionSin_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    // Each non-zero result is wrapped as a Value constructed with ownership true; zero gives null.
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
