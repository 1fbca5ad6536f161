/*
 * Wraps a native function object for the FunctionCallbackObject hierarchy, routing creation,
 * execute and deletion through kkinPINVOKE. The base receives an upcast pointer with ownership set
 * to true, while this class keeps the raw pointer and its own ownership flag, which Dispose
 * releases before calling base.Dispose.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class FunctionSasssa2 : FunctionCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal FunctionSasssa2(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionSasssa2_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FunctionSasssa2 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Clearing the flag before the delete and zeroing the handle make a second call skip the native
  /// delete, though base.Dispose still runs every time.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_FunctionSasssa2(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public FunctionSasssa2() : this(kkinPINVOKE.new_FunctionSasssa2(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionSasssa2 createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionSasssa2_createRef();
    FunctionSasssa2 ret = (cPtr == IntPtr.Zero) ? null : new FunctionSasssa2(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, ValueRefVector values) {
    IntPtr cPtr = kkinPINVOKE.FunctionSasssa2_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    // A zero result maps to null; any other pointer is wrapped in a Value constructed with
    // ownership true.
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
