/*
 * Managed wrapper over a native operator object, with a constructor, a createRef factory and an
 * execute override. The override passes a scope and an expression vector to native code and wraps
 * the result. Dispose frees this class's native pointer, then defers to the base for the upcast
 * pointer.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class OperatorLess : OperatorCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// This wrapper keeps the original pointer for calls specific to this class; the base gets the
  /// upcast one.
  /// </summary>
  internal OperatorLess(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.OperatorLess_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(OperatorLess obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_OperatorLess(swigCPtr);
        }
        // Zeroing the handle makes later Dispose calls and getCPtr treat the object as gone.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public OperatorLess() : this(kkinPINVOKE.new_OperatorLess(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Zero from native code yields null; any pending exception is rethrown after the wrapper is
  /// built.
  /// </summary>
  public static OperatorLess createRef() {
    IntPtr cPtr = kkinPINVOKE.OperatorLess_createRef();
    OperatorLess ret = (cPtr == IntPtr.Zero) ? null : new OperatorLess(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Expression execute(Scope scope, ExpressionRefVector values) {
    // A returned zero pointer gives null; otherwise the caller receives an owning Expression.
    IntPtr cPtr = kkinPINVOKE.OperatorLess_execute(swigCPtr, Scope.getCPtr(scope), ExpressionRefVector.getCPtr(values));
    Expression ret = (cPtr == IntPtr.Zero) ? null : new Expression(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
