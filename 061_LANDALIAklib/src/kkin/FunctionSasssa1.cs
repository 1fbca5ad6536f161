/*
 * Managed wrapper for a native function object: it is built by the constructor or createRef, run
 * by execute with a scope and argument vector, and freed by Dispose, with native errors rethrown
 * after each call.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class FunctionSasssa1 : FunctionCallbackObject {
  /// <summary>
  /// Ownership here is tracked separately from the base, which always gets true for its upcast
  /// pointer.
  /// </summary>
  internal FunctionSasssa1(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionSasssa1_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal static HandleRef getCPtr(FunctionSasssa1 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The lock and the flag cleared before delete keep the native delete to at most one call.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_FunctionSasssa1(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public FunctionSasssa1() : this(kkinPINVOKE.new_FunctionSasssa1(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionSasssa1 createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionSasssa1_createRef();
    FunctionSasssa1 ret = (cPtr == IntPtr.Zero) ? null : new FunctionSasssa1(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, ValueRefVector values) {
    IntPtr cPtr = kkinPINVOKE.FunctionSasssa1_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    // A zero result pointer gives null; otherwise the Value owns the pointer.
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
