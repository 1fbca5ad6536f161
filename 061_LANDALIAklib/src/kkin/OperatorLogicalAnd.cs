/*
 * Exposes a native operator object whose execute method sends a scope and a vector of expressions
 * to native code and returns an Expression. Two native pointers are kept per instance: one here
 * and an upcast one in the base. Dispose releases them in that order, and every call checks for a
 * pending native exception.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class OperatorLogicalAnd : OperatorCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// HandleRef(this, cPtr) keeps the wrapper alive during interop calls that use swigCPtr.
  /// </summary>
  internal OperatorLogicalAnd(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.OperatorLogicalAnd_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(OperatorLogicalAnd obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          // Clearing ownership first guards against a double delete on repeated Dispose.
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_OperatorLogicalAnd(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Any pending native exception is thrown only after the new object is wrapped and owned.
  /// </summary>
  public OperatorLogicalAnd() : this(kkinPINVOKE.new_OperatorLogicalAnd(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static OperatorLogicalAnd createRef() {
    IntPtr cPtr = kkinPINVOKE.OperatorLogicalAnd_createRef();
    OperatorLogicalAnd ret = (cPtr == IntPtr.Zero) ? null : new OperatorLogicalAnd(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Expression execute(Scope scope, ExpressionRefVector values) {
    IntPtr cPtr = kkinPINVOKE.OperatorLogicalAnd_execute(swigCPtr, Scope.getCPtr(scope), ExpressionRefVector.getCPtr(values));
    // The returned Expression owns its native object, so disposing it deletes that object.
    Expression ret = (cPtr == IntPtr.Zero) ? null : new Expression(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
