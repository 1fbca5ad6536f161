/*
 * Presents a native function object as a FunctionCallbackObject; every operation is a kkinPINVOKE
 * call followed by a SWIGPendingException check that throws the retrieved exception when one is
 * pending. Ownership is split between the base, handed an upcast pointer with ownership true, and
 * this class, which deletes its raw pointer only if swigCMemOwnDerived is set.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class FunctionTanh : FunctionCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal FunctionTanh(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionTanh_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FunctionTanh obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        // The flag is cleared before deleting so a repeat Dispose cannot free the object twice.
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_FunctionTanh(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public FunctionTanh() : this(kkinPINVOKE.new_FunctionTanh(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionTanh createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionTanh_createRef();
    FunctionTanh ret = (cPtr == IntPtr.Zero) ? null : new FunctionTanh(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, ValueRefVector values) {
    IntPtr cPtr = kkinPINVOKE.FunctionTanh_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    // Zero maps to null; any other pointer becomes a Value constructed with ownership true.
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
