/*
 * Wraps a native operator object so managed code can create it, run its execute call against a
 * scope and an expression vector, and release it. Each instance carries two native handles: its
 * own pointer, and the upcast pointer stored by OperatorCallbackObject. Dispose frees its own
 * pointer and then chains to the base, which frees the second one.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class OperatorBitwiseNot : OperatorCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base receives the pointer returned by the upcast call and always owns it. This wrapper
  /// owns cPtr only when cMemoryOwn is true.
  /// </summary>
  internal OperatorBitwiseNot(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.OperatorBitwiseNot_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(OperatorBitwiseNot obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          // The flag is cleared before the delete, so a repeated Dispose cannot free the native
          // object twice.
          kkinPINVOKE.delete_OperatorBitwiseNot(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public OperatorBitwiseNot() : this(kkinPINVOKE.new_OperatorBitwiseNot(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null when the native side yields a zero pointer; otherwise the new wrapper owns the
  /// object.
  /// </summary>
  public static OperatorBitwiseNot createRef() {
    IntPtr cPtr = kkinPINVOKE.OperatorBitwiseNot_createRef();
    OperatorBitwiseNot ret = (cPtr == IntPtr.Zero) ? null : new OperatorBitwiseNot(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Expression execute(Scope scope, ExpressionRefVector values) {
    IntPtr cPtr = kkinPINVOKE.OperatorBitwiseNot_execute(swigCPtr, Scope.getCPtr(scope), ExpressionRefVector.getCPtr(values));
    Expression ret = (cPtr == IntPtr.Zero) ? null : new Expression(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
