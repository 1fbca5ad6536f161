/*
 * Base wrapper for native distance metrics. It owns a handle to the native object, frees it on
 * Dispose or finalization when it owns it, and forwards distance queries between two Config
 * values. Subclasses such as Manhattan keep a handle of their own and chain their Dispose into
 * this one.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kplan {

public class Metric : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal Metric(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Metric obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Metric() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock serializes an explicit Dispose with the finalizer. Clearing the flag before
  /// delete_Metric stops a second delete.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kplanPINVOKE.delete_Metric(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The copy is always wrapped as a plain Metric, even when this instance is a Manhattan, and the
  /// new wrapper owns its native object. A zero pointer yields null.
  /// </summary>
  public Metric copy() {
    IntPtr cPtr = kplanPINVOKE.Metric_copy(swigCPtr);
    Metric ret = (cPtr == IntPtr.Zero) ? null : new Metric(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double calcDistance(Config q1, Config q2) {
    // A null Config is passed as a zero handle rather than being rejected in managed code.
    double ret = kplanPINVOKE.Metric_calcDistance(swigCPtr, Config.getCPtr(q1), Config.getCPtr(q2));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
