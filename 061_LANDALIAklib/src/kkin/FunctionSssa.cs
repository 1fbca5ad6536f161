/*
 * Wraps a native function object so it can be used as a FunctionCallbackObject, with all work done
 * by kkinPINVOKE calls. The base is given an upcast pointer with ownership true, this class owns
 * the raw pointer only if constructed with cMemoryOwn true, and Dispose releases this layer before
 * calling base.Dispose.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class FunctionSssa : FunctionCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal FunctionSssa(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionSssa_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FunctionSssa obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    // Holding the lock makes the check, flag reset and delete one step, so concurrent Dispose
    // calls delete at most once.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_FunctionSssa(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public FunctionSssa() : this(kkinPINVOKE.new_FunctionSssa(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionSssa createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionSssa_createRef();
    // Null comes back only when native code returns a zero pointer.
    FunctionSssa ret = (cPtr == IntPtr.Zero) ? null : new FunctionSssa(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, ValueRefVector values) {
    IntPtr cPtr = kkinPINVOKE.FunctionSssa_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
