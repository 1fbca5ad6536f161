/*
 * Binds a native object to a FunctionCallbackObject subclass through kkinPINVOKE, holding a
 * derived handle alongside the base's upcast handle. Both creation paths own the object they
 * create. execute hands the Scope and ValueRefVector handles to the native call and wraps a
 * non-zero pointer in an owning Value, rethrowing any exception the native side left pending.
 * Dispose releases this class's pointer before the base releases its own.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

public class FunctionCreateSxMatrix : FunctionCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The upcast pointer goes to the base as owned whatever cMemoryOwn says; cMemoryOwn governs only
  /// this class's delete.
  /// </summary>
  internal FunctionCreateSxMatrix(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionCreateSxMatrix_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FunctionCreateSxMatrix obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Clearing the flag before the delete makes a second Dispose skip the call, and the handle
        // is zeroed either way.
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_FunctionCreateSxMatrix(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public FunctionCreateSxMatrix() : this(kkinPINVOKE.new_FunctionCreateSxMatrix(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionCreateSxMatrix createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionCreateSxMatrix_createRef();
    FunctionCreateSxMatrix ret = (cPtr == IntPtr.Zero) ? null : new FunctionCreateSxMatrix(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, ValueRefVector values) {
    IntPtr cPtr = kkinPINVOKE.FunctionCreateSxMatrix_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    // A zero pointer is returned as null. A non-null result becomes a Value that owns the native
    // object.
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
