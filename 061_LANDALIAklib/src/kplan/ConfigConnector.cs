/*
 * Base wrapper for native objects that connect two configurations into a Path. It holds check-from
 * and check-to flags and an Interpolator, and offers segment and satisfaction checks. The checks
 * are virtual, so subclasses such as BinaryConnector route them to their own native entry points.
 * swigRelease transfers ownership out, and Dispose or the finalizer deletes an owned pointer once.
 * Every call rethrows any exception the native layer left pending.
 */
namespace LANDALIA.klib.kplan {

using System;
using System.Runtime.InteropServices;

public class ConfigConnector : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Protected, but BinaryConnector keeps its own derived flag instead of using this one.
  /// </summary>
  protected bool swigCMemOwn;

  internal ConfigConnector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ConfigConnector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Clearing the flag before Dispose makes Dispose drop the pointer without deleting the object.
  /// Releasing a non-owned wrapper throws, and null returns a zero handle.
  /// </summary>
  internal static HandleRef swigRelease(ConfigConnector obj) {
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

  ~ConfigConnector() {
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
          kplanPINVOKE.delete_ConfigConnector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The result and the contents of path come from the native side. A null path is passed on as a
  /// zero pointer.
  /// </summary>
  public bool connect(Config from, Config to, Path path) {
    bool ret = kplanPINVOKE.ConfigConnector_connect(swigCPtr, Config.getCPtr(from), Config.getCPtr(to), Path.getCPtr(path));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// These flags are stored natively and read back by getCheckFrom and getCheckTo.
  /// </summary>
  public void setCheckFrom(bool check) {
    kplanPINVOKE.ConfigConnector_setCheckFrom(swigCPtr, check);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setCheckTo(bool check) {
    kplanPINVOKE.ConfigConnector_setCheckTo(swigCPtr, check);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool getCheckFrom() {
    bool ret = kplanPINVOKE.ConfigConnector_getCheckFrom(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool getCheckTo() {
    bool ret = kplanPINVOKE.ConfigConnector_getCheckTo(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setInterpolator(Interpolator interpolator) {
    kplanPINVOKE.ConfigConnector_setInterpolator(swigCPtr, Interpolator.getCPtr(interpolator));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public Interpolator getInterpolator() {
    IntPtr cPtr = kplanPINVOKE.ConfigConnector_getInterpolator(swigCPtr);
    // A zero pointer gives null; otherwise the new Interpolator wrapper owns the returned pointer.
    Interpolator ret = (cPtr == IntPtr.Zero) ? null : new Interpolator(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Virtual so that BinaryConnector's override can use its derived handle.
  /// </summary>
  public virtual bool isSegmentOk(Config from, Config to) {
    bool ret = kplanPINVOKE.ConfigConnector_isSegmentOk(swigCPtr, Config.getCPtr(from), Config.getCPtr(to));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Both isSatisfied overloads are overridden in BinaryConnector; this base version uses the base
  /// handle.
  /// </summary>
  public virtual bool isSatisfied(Config config) {
    bool ret = kplanPINVOKE.ConfigConnector_isSatisfied__SWIG_0(swigCPtr, Config.getCPtr(config));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool isSatisfied(Path path) {
    bool ret = kplanPINVOKE.ConfigConnector_isSatisfied__SWIG_1(swigCPtr, Path.getCPtr(path));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
