/*
 * Wraps a native operator object whose execute call takes a scope and a vector of expressions and
 * returns an Expression or null. Ownership is split between this class's pointer and the base's
 * upcast pointer. Every native call is followed by a check that rethrows any exception the native
 * side left pending.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class OperatorGreater : OperatorCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base constructor runs first and stores the upcast pointer before this class records its
  /// own pointer.
  /// </summary>
  internal OperatorGreater(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.OperatorGreater_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(OperatorGreater obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          // The flag is reset before deletion, so a second Dispose cannot delete again.
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_OperatorGreater(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The native object is created and owned before any pending exception is thrown.
  /// </summary>
  public OperatorGreater() : this(kkinPINVOKE.new_OperatorGreater(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static OperatorGreater createRef() {
    IntPtr cPtr = kkinPINVOKE.OperatorGreater_createRef();
    OperatorGreater ret = (cPtr == IntPtr.Zero) ? null : new OperatorGreater(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Expression execute(Scope scope, ExpressionRefVector values) {
    IntPtr cPtr = kkinPINVOKE.OperatorGreater_execute(swigCPtr, Scope.getCPtr(scope), ExpressionRefVector.getCPtr(values));
    // A zero result becomes null; otherwise the Expression owns the returned native object.
    Expression ret = (cPtr == IntPtr.Zero) ? null : new Expression(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
