/*
 * Exposes a native function object through FunctionCallbackObject so callers can construct it, run
 * execute with a Scope and argument vector, and release it. Every kkinPINVOKE call is followed by
 * a SWIGPendingException check that throws the retrieved exception when one is pending.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class FunctionSetMatrix : FunctionCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base always gets the upcast pointer with ownership true; cMemoryOwn only decides whether
  /// Dispose here calls delete_FunctionSetMatrix.
  /// </summary>
  internal FunctionSetMatrix(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionSetMatrix_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FunctionSetMatrix obj) {
    // A null wrapper becomes a zero handle rather than throwing, so native code receives a null
    // pointer.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_FunctionSetMatrix(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public FunctionSetMatrix() : this(kkinPINVOKE.new_FunctionSetMatrix(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionSetMatrix createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionSetMatrix_createRef();
    // A zero pointer yields null; otherwise the new wrapper is marked as owning the native object.
    FunctionSetMatrix ret = (cPtr == IntPtr.Zero) ? null : new FunctionSetMatrix(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, ValueRefVector values) {
    IntPtr cPtr = kkinPINVOKE.FunctionSetMatrix_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
