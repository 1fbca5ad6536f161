/*
 * Wraps a native Manhattan metric so it can be passed wherever a Metric is expected, for example
 * Path.getLength or Metric.calcDistance. It holds its own handle to the native object, while the
 * Metric base holds an upcast handle to the same object. Each call checks for a pending native
 * exception and rethrows it.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kplan {

public class Manhattan : Metric {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// Ownership of the upcast handle always goes to Metric. swigCMemOwnDerived alone decides whether
  /// delete_Manhattan runs for the handle stored here.
  /// </summary>
  internal Manhattan(IntPtr cPtr, bool cMemoryOwn) : base(kplanPINVOKE.Manhattan_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Manhattan obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Clearing the flag and zeroing the handle make repeated calls harmless. base.Dispose then
  /// releases the Metric side of the same object, still under the lock.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kplanPINVOKE.delete_Manhattan(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public Manhattan() : this(kplanPINVOKE.new_Manhattan__SWIG_0(), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A null src is sent to the native copy constructor as a zero handle rather than rejected here.
  /// </summary>
  public Manhattan(Manhattan src) : this(kplanPINVOKE.new_Manhattan__SWIG_1(Manhattan.getCPtr(src)), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public static new Manhattan createRef() {
    IntPtr cPtr = kplanPINVOKE.Manhattan_createRef__SWIG_0();
    // Returns null when the native factory yields a zero pointer.
    Manhattan ret = (cPtr == IntPtr.Zero) ? null : new Manhattan(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static new Manhattan createRef(Manhattan src) {
    IntPtr cPtr = kplanPINVOKE.Manhattan_createRef__SWIG_1(Manhattan.getCPtr(src));
    Manhattan ret = (cPtr == IntPtr.Zero) ? null : new Manhattan(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
