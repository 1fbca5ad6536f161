/*
 * Base wrapper for the native operator objects. It holds one native pointer with an ownership flag
 * and provides the shared release path. The finalizer and Dispose both route through
 * Dispose(bool), whose disposing argument is not consulted. Derived operator classes override
 * execute and Dispose.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class OperatorCallbackObject : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal OperatorCallbackObject(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(OperatorCallbackObject obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The call is virtual, so a derived override runs first and frees its own handle before reaching
  /// this one.
  /// </summary>
  ~OperatorCallbackObject() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Finalization is suppressed because the native memory has already been released.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          // Deletes only when this wrapper owns the pointer; otherwise it just forgets it.
          kkinPINVOKE.delete_OperatorCallbackObject(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual Expression execute(Scope scope, ExpressionRefVector values) {
    IntPtr cPtr = kkinPINVOKE.OperatorCallbackObject_execute(swigCPtr, Scope.getCPtr(scope), ExpressionRefVector.getCPtr(values));
    Expression ret = (cPtr == IntPtr.Zero) ? null : new Expression(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
