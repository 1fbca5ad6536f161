/*
 * Gives managed code a handle to a native operator object whose execute call takes a scope and a
 * vector of expressions and returns an Expression. Construction, evaluation and release all go
 * through kkinPINVOKE. Native errors are surfaced by checking the pending-exception slot after
 * each call.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class OperatorBitwiseOr : OperatorCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The HandleRef built with this keeps the wrapper reachable while an interop call uses swigCPtr,
  /// so the finalizer cannot free the native object mid-call.
  /// </summary>
  internal OperatorBitwiseOr(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.OperatorBitwiseOr_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(OperatorBitwiseOr obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_OperatorBitwiseOr(swigCPtr);
        }
        // Once this handle is zeroed, later Dispose calls skip the native work, and getCPtr hands
        // out a zero pointer.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public OperatorBitwiseOr() : this(kkinPINVOKE.new_OperatorBitwiseOr(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static OperatorBitwiseOr createRef() {
    IntPtr cPtr = kkinPINVOKE.OperatorBitwiseOr_createRef();
    OperatorBitwiseOr ret = (cPtr == IntPtr.Zero) ? null : new OperatorBitwiseOr(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A null scope or values argument is passed as a zero pointer by getCPtr. A zero result comes
  /// back as null; otherwise the returned Expression owns its native object.
  /// </summary>
  public override Expression execute(Scope scope, ExpressionRefVector values) {
    IntPtr cPtr = kkinPINVOKE.OperatorBitwiseOr_execute(swigCPtr, Scope.getCPtr(scope), ExpressionRefVector.getCPtr(values));
    Expression ret = (cPtr == IntPtr.Zero) ? null : new Expression(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
