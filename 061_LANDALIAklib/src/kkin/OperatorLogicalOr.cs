/*
 * Managed handle for a native operator object. It can be created through the constructor or
 * createRef, evaluated by passing a scope and an expression vector to execute, and disposed
 * explicitly or by the finalizer. Disposal deletes this class's pointer when owned, zeroes it, and
 * then lets the base release its upcast pointer.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class OperatorLogicalOr : OperatorCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The constructor chain stores the upcast pointer in the base before this class keeps cPtr.
  /// </summary>
  internal OperatorLogicalOr(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.OperatorLogicalOr_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(OperatorLogicalOr obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_OperatorLogicalOr(swigCPtr);
        }
        // After zeroing, repeated Dispose calls reach only the base, which is also guarded by a
        // zero check.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public OperatorLogicalOr() : this(kkinPINVOKE.new_OperatorLogicalOr(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Yields null when native creation returns a zero pointer.
  /// </summary>
  public static OperatorLogicalOr createRef() {
    IntPtr cPtr = kkinPINVOKE.OperatorLogicalOr_createRef();
    OperatorLogicalOr ret = (cPtr == IntPtr.Zero) ? null : new OperatorLogicalOr(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Expression execute(Scope scope, ExpressionRefVector values) {
    // Null arguments pass as zero pointers, and a zero result becomes null.
    IntPtr cPtr = kkinPINVOKE.OperatorLogicalOr_execute(swigCPtr, Scope.getCPtr(scope), ExpressionRefVector.getCPtr(values));
    Expression ret = (cPtr == IntPtr.Zero) ? null : new Expression(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
