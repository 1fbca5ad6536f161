/*
 * Binds a native operator object to managed code through kkinPINVOKE: creation, evaluation with a
 * scope and an expression vector, and deletion. Like its sibling operator classes, it keeps a
 * derived pointer alongside the base's upcast pointer. After each native call it rethrows any
 * exception left pending.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class OperatorIffThenElse : OperatorCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base is always told it owns the upcast pointer, whatever cMemoryOwn says.
  /// </summary>
  internal OperatorIffThenElse(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.OperatorIffThenElse_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(OperatorIffThenElse obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          // Ownership is dropped before the delete call, so a later Dispose or the finalizer finds
          // nothing left to free.
          kkinPINVOKE.delete_OperatorIffThenElse(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public OperatorIffThenElse() : this(kkinPINVOKE.new_OperatorIffThenElse(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Ownership of the returned native object passes to the new wrapper.
  /// </summary>
  public static OperatorIffThenElse createRef() {
    IntPtr cPtr = kkinPINVOKE.OperatorIffThenElse_createRef();
    OperatorIffThenElse ret = (cPtr == IntPtr.Zero) ? null : new OperatorIffThenElse(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Expression execute(Scope scope, ExpressionRefVector values) {
    // Null arguments travel as zero pointers through the getCPtr helpers.
    IntPtr cPtr = kkinPINVOKE.OperatorIffThenElse_execute(swigCPtr, Scope.getCPtr(scope), ExpressionRefVector.getCPtr(values));
    Expression ret = (cPtr == IntPtr.Zero) ? null : new Expression(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
