/*
 * Managed proxy for a native operator object. The class creates the object, evaluates it through
 * execute on a scope and an expression vector, and frees it on Dispose or finalization. The
 * release order is this class's pointer, then the base pointer, both under one lock.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class OperatorEqual : OperatorCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// cMemoryOwn decides only whether this wrapper deletes cPtr; the base always owns the upcast
  /// pointer.
  /// </summary>
  internal OperatorEqual(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.OperatorEqual_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(OperatorEqual obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      // When the handle is already zero, nothing native is touched and only the base is disposed.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_OperatorEqual(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public OperatorEqual() : this(kkinPINVOKE.new_OperatorEqual(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A zero pointer from the native factory yields null instead of a wrapper.
  /// </summary>
  public static OperatorEqual createRef() {
    IntPtr cPtr = kkinPINVOKE.OperatorEqual_createRef();
    OperatorEqual ret = (cPtr == IntPtr.Zero) ? null : new OperatorEqual(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Expression execute(Scope scope, ExpressionRefVector values) {
    // Scope.getCPtr and ExpressionRefVector.getCPtr turn null arguments into zero pointers before
    // the native call.
    IntPtr cPtr = kkinPINVOKE.OperatorEqual_execute(swigCPtr, Scope.getCPtr(scope), ExpressionRefVector.getCPtr(values));
    Expression ret = (cPtr == IntPtr.Zero) ? null : new Expression(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
