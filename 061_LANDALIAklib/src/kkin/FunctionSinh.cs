/*
 * Wraps a native function object as a FunctionCallbackObject, with kkinPINVOKE carrying every call
 * across the boundary. A wrapper built by the public constructor or createRef is marked as owning
 * its native object; Dispose deletes it at most once, then calls base.Dispose.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class FunctionSinh : FunctionCallbackObject {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal FunctionSinh(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionSinh_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FunctionSinh obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    // The lock keeps two threads from both seeing a non-zero handle and owned flag and deleting
    // twice.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_FunctionSinh(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public FunctionSinh() : this(kkinPINVOKE.new_FunctionSinh(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionSinh createRef() {
    // A zero pointer from native code gives null instead of a wrapper.
    IntPtr cPtr = kkinPINVOKE.FunctionSinh_createRef();
    FunctionSinh ret = (cPtr == IntPtr.Zero) ? null : new FunctionSinh(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, ValueRefVector values) {
    IntPtr cPtr = kkinPINVOKE.FunctionSinh_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    // Scope and values pass as handles; a null argument reaches native code as a zero pointer.
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
