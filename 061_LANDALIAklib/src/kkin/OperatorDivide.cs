/*
 * Exposes a native operator object to managed code: it is built natively, invoked through execute
 * with a scope and an expression vector, and deleted through kkinPINVOKE. Each native call is
 * followed by a pending-exception check, so native failures reach the caller as managed
 * exceptions.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class OperatorDivide : OperatorCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// Two handles are kept: swigCPtr for calls specific to this class, and the upcast pointer in the
  /// base for base-level deletion.
  /// </summary>
  internal OperatorDivide(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.OperatorDivide_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(OperatorDivide obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      // The zero-handle check makes Dispose idempotent; the second call only forwards to the base.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_OperatorDivide(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The exception check runs after the wrapper already owns the new native object.
  /// </summary>
  public OperatorDivide() : this(kkinPINVOKE.new_OperatorDivide(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static OperatorDivide createRef() {
    IntPtr cPtr = kkinPINVOKE.OperatorDivide_createRef();
    OperatorDivide ret = (cPtr == IntPtr.Zero) ? null : new OperatorDivide(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Expression execute(Scope scope, ExpressionRefVector values) {
    IntPtr cPtr = kkinPINVOKE.OperatorDivide_execute(swigCPtr, Scope.getCPtr(scope), ExpressionRefVector.getCPtr(values));
    // The result wrapper is created with ownership true, so disposing it deletes the native
    // Expression.
    Expression ret = (cPtr == IntPtr.Zero) ? null : new Expression(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
