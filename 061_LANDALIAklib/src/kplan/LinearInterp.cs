/*
 * Wraps a native linear interpolator as a managed Interpolator. It keeps two handles to the same
 * native object: the raw pointer stored here, and the upcast pointer given to the base class.
 * Instances come from the native constructors or from createRef. Disposal frees the handle stored
 * here first and then lets Interpolator release its own.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kplan {

public class LinearInterp : Interpolator {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base always receives ownership true for the upcast pointer, whatever cMemoryOwn says.
  /// cMemoryOwn only decides whether Dispose deletes the pointer kept in swigCPtr.
  /// </summary>
  internal LinearInterp(IntPtr cPtr, bool cMemoryOwn) : base(kplanPINVOKE.LinearInterp_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LinearInterp obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The flag is cleared before delete_LinearInterp so that a second call, including one from the
  /// finalizer, cannot delete twice. base.Dispose runs inside the lock even when this handle was
  /// already zero.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kplanPINVOKE.delete_LinearInterp(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public LinearInterp() : this(kplanPINVOKE.new_LinearInterp__SWIG_0(), true) {
    // After each native call, an exception the native side left pending is rethrown here as a
    // managed exception.
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public LinearInterp(LinearInterp src) : this(kplanPINVOKE.new_LinearInterp__SWIG_1(LinearInterp.getCPtr(src)), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public static new LinearInterp createRef() {
    IntPtr cPtr = kplanPINVOKE.LinearInterp_createRef__SWIG_0();
    // A zero pointer from the native factory gives null instead of a wrapper. Otherwise the new
    // wrapper owns the object.
    LinearInterp ret = (cPtr == IntPtr.Zero) ? null : new LinearInterp(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static new LinearInterp createRef(LinearInterp src) {
    IntPtr cPtr = kplanPINVOKE.LinearInterp_createRef__SWIG_1(LinearInterp.getCPtr(src));
    LinearInterp ret = (cPtr == IntPtr.Zero) ? null : new LinearInterp(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
