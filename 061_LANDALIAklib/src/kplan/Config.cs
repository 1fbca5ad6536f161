/*
 * Wraps a native configuration vector whose size is fixed at construction. Values are set by a
 * single index but read by row and column. The wrapper owns the native object unless ownership is
 * released through swigRelease. Dispose and the finalizer delete only owned pointers, and each
 * call rethrows any exception the native layer left pending.
 */
namespace LANDALIA.klib.kplan {

using System;
using System.Runtime.InteropServices;

public partial class Config : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Protected so subclasses can read the ownership flag; Dispose and swigRelease both clear it.
  /// </summary>
  protected bool swigCMemOwn;

  internal Config(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Config obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Hands ownership to the caller. The flag is cleared before Dispose, so Dispose zeroes the
  /// wrapper without deleting the native object, and the previous handle is returned. A non-owning
  /// wrapper throws; null yields a zero handle.
  /// </summary>
  internal static HandleRef swigRelease(Config obj) {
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

  ~Config() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kplanPINVOKE.delete_Config(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public Config(int size) : this(kplanPINVOKE.new_Config(size), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each call wraps the returned pointer in a new Config that owns it, separate from this wrapper.
  /// </summary>
  public Config @set(int index, double value) {
    Config ret = new Config(kplanPINVOKE.Config_set(swigCPtr, index, value), true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The read uses two unsigned indices, while set takes one signed index.
  /// </summary>
  public double get(uint row, uint col) {
    double ret = kplanPINVOKE.Config_get(swigCPtr, row, col);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getSize() {
    int ret = kplanPINVOKE.Config_getSize(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
