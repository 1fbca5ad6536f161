/*
 * Handles a native operator object on the managed side. Its constructor or createRef produces the
 * object, execute evaluates it against a scope and an expression vector, and Dispose releases it.
 * The class's own native pointer is freed before the base class frees its upcast pointer.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class OperatorGreaterOrEqual : OperatorCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// With cMemoryOwn false, Dispose clears this pointer without deleting it, but the base still
  /// deletes the upcast pointer.
  /// </summary>
  internal OperatorGreaterOrEqual(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.OperatorGreaterOrEqual_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null argument maps to a zero handle, so callers can pass a missing operator without a null
  /// check.
  /// </summary>
  internal static HandleRef getCPtr(OperatorGreaterOrEqual obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_OperatorGreaterOrEqual(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Chaining inside the lock lets both handles be released in one step and in a fixed order.
      base.Dispose(disposing);
    }
  }

  public OperatorGreaterOrEqual() : this(kkinPINVOKE.new_OperatorGreaterOrEqual(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// When the native factory returns zero, the result is null and no wrapper is made.
  /// </summary>
  public static OperatorGreaterOrEqual createRef() {
    IntPtr cPtr = kkinPINVOKE.OperatorGreaterOrEqual_createRef();
    OperatorGreaterOrEqual ret = (cPtr == IntPtr.Zero) ? null : new OperatorGreaterOrEqual(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Expression execute(Scope scope, ExpressionRefVector values) {
    IntPtr cPtr = kkinPINVOKE.OperatorGreaterOrEqual_execute(swigCPtr, Scope.getCPtr(scope), ExpressionRefVector.getCPtr(values));
    Expression ret = (cPtr == IntPtr.Zero) ? null : new Expression(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
