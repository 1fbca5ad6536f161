/*
 * Presents a native operator object to managed code. It is constructed natively, invoked through
 * execute with a scope and an expression vector, and released with Dispose or the inherited
 * finalizer. The derived pointer and the base's upcast pointer are each freed once, derived first,
 * under a lock on this.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class OperatorLessOrEqual : OperatorCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base always owns the upcast pointer; ownership of cPtr follows cMemoryOwn.
  /// </summary>
  internal OperatorLessOrEqual(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.OperatorLessOrEqual_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// For null it returns a zero handle, so interop calls receive a null pointer instead of
  /// throwing.
  /// </summary>
  internal static HandleRef getCPtr(OperatorLessOrEqual obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_OperatorLessOrEqual(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs after the derived handle is cleared, so the base pointer is deleted last.
      base.Dispose(disposing);
    }
  }

  public OperatorLessOrEqual() : this(kkinPINVOKE.new_OperatorLessOrEqual(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A zero native pointer gives null; otherwise the wrapper owns the object.
  /// </summary>
  public static OperatorLessOrEqual createRef() {
    IntPtr cPtr = kkinPINVOKE.OperatorLessOrEqual_createRef();
    OperatorLessOrEqual ret = (cPtr == IntPtr.Zero) ? null : new OperatorLessOrEqual(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Expression execute(Scope scope, ExpressionRefVector values) {
    IntPtr cPtr = kkinPINVOKE.OperatorLessOrEqual_execute(swigCPtr, Scope.getCPtr(scope), ExpressionRefVector.getCPtr(values));
    Expression ret = (cPtr == IntPtr.Zero) ? null : new Expression(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
