/*
 * Exposes a native member function object to managed code; execute sends the receiver as self with
 * the scope and arguments, and the native result becomes a Value that owns its pointer.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class FunctionRz : MemberFunctionCallbackObject {
  internal FunctionRz(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionRz_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal static HandleRef getCPtr(FunctionRz obj) {
    // Null maps to a zero handle instead of throwing.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    // Locking on this serializes Dispose calls, and the handle is zeroed after the delete so later
    // calls skip native cleanup but still run base.Dispose.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_FunctionRz(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Construction always takes ownership of the new native object.
  /// </summary>
  public FunctionRz() : this(kkinPINVOKE.new_FunctionRz(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionRz createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionRz_createRef();
    FunctionRz ret = (cPtr == IntPtr.Zero) ? null : new FunctionRz(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, Value self, ValueRefVector values) {
    IntPtr cPtr = kkinPINVOKE.FunctionRz_execute(swigCPtr, Scope.getCPtr(scope), Value.getCPtr(self), ValueRefVector.getCPtr(values));
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
