/*
 * Managed wrapper around a native operator object that exposes a constructor, a createRef factory
 * and an execute override. The wrapper keeps its own native pointer and ownership flag next to the
 * base class's upcast pointer. Disposal releases the derived pointer first, then the base pointer.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class OperatorBitwiseXor : OperatorCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// Ownership of cPtr follows the caller's flag, but the upcast pointer handed to the base is
  /// always owned.
  /// </summary>
  internal OperatorBitwiseXor(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.OperatorBitwiseXor_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Passing null gives a zero handle, so the native side sees a null pointer rather than the call
  /// throwing.
  /// </summary>
  internal static HandleRef getCPtr(OperatorBitwiseXor obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_OperatorBitwiseXor(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // The base is disposed after this class's handle is released, still inside the same lock on
      // this.
      base.Dispose(disposing);
    }
  }

  public OperatorBitwiseXor() : this(kkinPINVOKE.new_OperatorBitwiseXor(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// If an exception is pending, the wrapper just built is dropped without being returned, and its
  /// native object is freed only when the finalizer runs.
  /// </summary>
  public static OperatorBitwiseXor createRef() {
    IntPtr cPtr = kkinPINVOKE.OperatorBitwiseXor_createRef();
    OperatorBitwiseXor ret = (cPtr == IntPtr.Zero) ? null : new OperatorBitwiseXor(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Expression execute(Scope scope, ExpressionRefVector values) {
    IntPtr cPtr = kkinPINVOKE.OperatorBitwiseXor_execute(swigCPtr, Scope.getCPtr(scope), ExpressionRefVector.getCPtr(values));
    Expression ret = (cPtr == IntPtr.Zero) ? null : new Expression(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
