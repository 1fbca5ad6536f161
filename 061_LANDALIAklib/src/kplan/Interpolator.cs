/*
 * Wraps a native interpolator behind a handle and frees the native object on Dispose or
 * finalization, but only when this wrapper owns it. Both copy and interpolate pass the handle to
 * native calls, then rethrow any exception the native side left pending.
 */
namespace LANDALIA.klib.kplan {

using System;
using System.Runtime.InteropServices;

public class Interpolator : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal Interpolator(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Interpolator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Interpolator() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          // The ownership flag is cleared before the delete, and the handle is zeroed afterwards,
          // so a repeated Dispose, or a later finalizer run, deletes nothing twice.
          swigCMemOwnBase = false;
          kplanPINVOKE.delete_Interpolator(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }


  public Interpolator copy() {
    IntPtr cPtr = kplanPINVOKE.Interpolator_copy(swigCPtr);
    // The copy owns its native object, and a zero pointer yields null.
    Interpolator ret = (cPtr == IntPtr.Zero) ? null : new Interpolator(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Config interpolate(Config q1, Config q2, double t) {
    Config ret = new Config(kplanPINVOKE.Interpolator_interpolate(swigCPtr, Config.getCPtr(q1), Config.getCPtr(q2), t), true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
