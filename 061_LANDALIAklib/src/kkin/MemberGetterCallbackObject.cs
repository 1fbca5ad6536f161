/*
 * Wraps a native getter callback object. execute hands over the scope and the receiver and returns
 * the native result as an owning Value, or null when the native call returns a zero pointer.
 * Dispose frees the native callback only when this wrapper owns it.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class MemberGetterCallbackObject : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal MemberGetterCallbackObject(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(MemberGetterCallbackObject obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~MemberGetterCallbackObject() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kkinPINVOKE.delete_MemberGetterCallbackObject(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Virtual, so a subclass may override it; the base version always goes to native code.
  /// </summary>
  public virtual Value execute(Scope scope, Value self) {
    IntPtr cPtr = kkinPINVOKE.MemberGetterCallbackObject_execute(swigCPtr, Scope.getCPtr(scope), Value.getCPtr(self));
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
