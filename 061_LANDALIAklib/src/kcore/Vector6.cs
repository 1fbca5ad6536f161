/*
 * Wraps a native six-value vector reached through swigCPtr. Elements are accessed by index through
 * get and set, and add and subtract return new owning Vector6 wrappers. As in the other wrappers,
 * every call into kcorePINVOKE is followed by a check that rethrows any pending native exception.
 * Dispose deletes the native object only while this wrapper owns it.
 */
namespace LANDALIA.klib.kcore {
using System;
using System.Runtime.InteropServices;

public class Vector6 : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal Vector6(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Vector6 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Hands ownership of the native vector to the caller. The flag is cleared first, so the Dispose
  /// that follows only zeroes this wrapper's handle, and an unowned wrapper throws
  /// ApplicationException instead.
  /// </summary>
  internal static HandleRef swigRelease(Vector6 obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  ~Vector6() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kcorePINVOKE.delete_Vector6(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public Vector6() : this(kcorePINVOKE.new_Vector6__SWIG_0(), true) {
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The six values go to the native constructor in the order x1 to x6.
  /// </summary>
  public Vector6(double x1, double x2, double x3, double x4, double x5, double x6) : this(kcorePINVOKE.new_Vector6__SWIG_1(x1, x2, x3, x4, x5, x6), true) {
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public string toString() {
    string ret = kcorePINVOKE.Vector6_toString(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double get(uint i) {
    // i is passed unchanged as an unsigned index, and this method makes no range check of its own.
    double ret = kcorePINVOKE.Vector6_get(swigCPtr, i);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void set(uint i, double x) {
    kcorePINVOKE.Vector6_set(swigCPtr, i, x);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public Vector6 add(Vector6 v) {
    Vector6 ret = new Vector6(kcorePINVOKE.Vector6_add(swigCPtr, Vector6.getCPtr(v)), true);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector6 subtract(Vector6 v) {
    Vector6 ret = new Vector6(kcorePINVOKE.Vector6_subtract(swigCPtr, Vector6.getCPtr(v)), true);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
}
