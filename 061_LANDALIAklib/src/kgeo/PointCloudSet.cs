/*
 * Wraps a native point-cloud set behind a pointer, keeping that pointer in a HandleRef along with
 * a flag that says whether this wrapper must delete the native object. The constructors and the
 * createRef overloads ask the native library for a new object and wrap it as owned. The getters
 * return each of the five point-cloud vector kinds as fresh owning wrappers. Every native call is
 * followed by a check of kgeoPINVOKE.SWIGPendingException, which rethrows as a managed exception
 * any error the native side recorded during that call.
 */
namespace LANDALIA.klib.kgeo {
  using System;
  using System.Runtime.InteropServices;
  using LANDALIA.klib.kcore;

public class PointCloudSet : IDisposable {
  /// <summary>
  /// HandleRef ties the pointer to this wrapper, so the garbage collector cannot finalize the
  /// wrapper while a native call is still using the pointer.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when disposal must delete the native object; false for pointers this wrapper only
  /// borrows.
  /// </summary>
  private bool swigCMemOwnBase;

  internal PointCloudSet(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero pointer, so callers can pass a missing set on to native code
  /// without a separate check.
  /// </summary>
  internal static HandleRef getCPtr(PointCloudSet obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer path runs only if Dispose was never called, and it releases the native object
  /// with disposing set to false.
  /// </summary>
  ~PointCloudSet() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // The native object has already been released here, so the finalizer is no longer needed.
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock and the zero-handle check mean that repeated calls delete the native object at most
  /// once.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          // The flag is cleared before deleting, so a later call cannot delete the same object a
          // second time.
          swigCMemOwnBase = false;
          kgeoPINVOKE.delete_PointCloudSet(swigCPtr);
        }
        // A zero handle marks the wrapper as disposed, and any later native call made through it
        // passes a zero pointer.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public PointCloudSet() : this(kgeoPINVOKE.new_PointCloudSet__SWIG_0(), true) {
    // Errors raised natively are stored as pending and rethrown here, after the wrapper has
    // already taken ownership of the returned pointer.
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Any argument may be null, because getCPtr turns it into a zero pointer for the native side.
  /// </summary>
  public PointCloudSet(XYzPointCloudVector xyzPointClouds, XYzRgbPointCloudVector xyzRgbPointClouds, XYzRgbAPointCloudVector xyzRgbAPointClouds, XYzNPointCloudVector xyzNPointClouds, XYzNRgbPointCloudVector xyzNRgbPointClouds) : this(kgeoPINVOKE.new_PointCloudSet__SWIG_1(XYzPointCloudVector.getCPtr(xyzPointClouds), XYzRgbPointCloudVector.getCPtr(xyzRgbPointClouds), XYzRgbAPointCloudVector.getCPtr(xyzRgbAPointClouds), XYzNPointCloudVector.getCPtr(xyzNPointClouds), XYzNRgbPointCloudVector.getCPtr(xyzNRgbPointClouds)), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Unlike the constructors, this returns null instead of a wrapper when the native side returns a
  /// zero pointer.
  /// </summary>
  public static PointCloudSet createRef() {
    IntPtr cPtr = kgeoPINVOKE.PointCloudSet_createRef__SWIG_0();
    PointCloudSet ret = (cPtr == IntPtr.Zero) ? null : new PointCloudSet(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This overload and the single-vector overloads below follow the same pattern, each calling its
  /// own native entry point.
  /// </summary>
  public static PointCloudSet createRef(XYzPointCloudVector xyzPointClouds, XYzRgbPointCloudVector xyzRgbPointClouds, XYzRgbAPointCloudVector xyzRgbAPointClouds, XYzNPointCloudVector xyzNPointClouds, XYzNRgbPointCloudVector xyzNRgbPointClouds) {
    IntPtr cPtr = kgeoPINVOKE.PointCloudSet_createRef__SWIG_1(XYzPointCloudVector.getCPtr(xyzPointClouds), XYzRgbPointCloudVector.getCPtr(xyzRgbPointClouds), XYzRgbAPointCloudVector.getCPtr(xyzRgbAPointClouds), XYzNPointCloudVector.getCPtr(xyzNPointClouds), XYzNRgbPointCloudVector.getCPtr(xyzNRgbPointClouds));
    PointCloudSet ret = (cPtr == IntPtr.Zero) ? null : new PointCloudSet(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static PointCloudSet createRef(XYzPointCloudVector xyzPointClouds) {
    IntPtr cPtr = kgeoPINVOKE.PointCloudSet_createRef__SWIG_2(XYzPointCloudVector.getCPtr(xyzPointClouds));
    PointCloudSet ret = (cPtr == IntPtr.Zero) ? null : new PointCloudSet(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static PointCloudSet createRef(XYzRgbPointCloudVector xyzRgbPointClouds) {
    IntPtr cPtr = kgeoPINVOKE.PointCloudSet_createRef__SWIG_3(XYzRgbPointCloudVector.getCPtr(xyzRgbPointClouds));
    PointCloudSet ret = (cPtr == IntPtr.Zero) ? null : new PointCloudSet(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static PointCloudSet createRef(XYzRgbAPointCloudVector xyzRgbAPointClouds) {
    IntPtr cPtr = kgeoPINVOKE.PointCloudSet_createRef__SWIG_4(XYzRgbAPointCloudVector.getCPtr(xyzRgbAPointClouds));
    PointCloudSet ret = (cPtr == IntPtr.Zero) ? null : new PointCloudSet(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static PointCloudSet createRef(XYzNPointCloudVector xyzNPointClouds) {
    IntPtr cPtr = kgeoPINVOKE.PointCloudSet_createRef__SWIG_5(XYzNPointCloudVector.getCPtr(xyzNPointClouds));
    PointCloudSet ret = (cPtr == IntPtr.Zero) ? null : new PointCloudSet(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static PointCloudSet createRef(XYzNRgbPointCloudVector xyzNRgbPointClouds) {
    IntPtr cPtr = kgeoPINVOKE.PointCloudSet_createRef__SWIG_6(XYzNRgbPointCloudVector.getCPtr(xyzNRgbPointClouds));
    PointCloudSet ret = (cPtr == IntPtr.Zero) ? null : new PointCloudSet(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each call wraps the returned pointer in a new owning wrapper, so every result must be disposed
  /// on its own, separately from this set.
  /// </summary>
  public XYzPointCloudVector getXyzPointClouds() {
    XYzPointCloudVector ret = new XYzPointCloudVector(kgeoPINVOKE.PointCloudSet_getXyzPointClouds(swigCPtr), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public XYzRgbPointCloudVector getXyzRgbPointClouds() {
    XYzRgbPointCloudVector ret = new XYzRgbPointCloudVector(kgeoPINVOKE.PointCloudSet_getXyzRgbPointClouds(swigCPtr), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public XYzRgbAPointCloudVector getXyzRgbAPointClouds() {
    XYzRgbAPointCloudVector ret = new XYzRgbAPointCloudVector(kgeoPINVOKE.PointCloudSet_getXyzRgbAPointClouds(swigCPtr), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public XYzNPointCloudVector getXyzNPointClouds() {
    XYzNPointCloudVector ret = new XYzNPointCloudVector(kgeoPINVOKE.PointCloudSet_getXyzNPointClouds(swigCPtr), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public XYzNRgbPointCloudVector getXyzNRgbPointClouds() {
    XYzNRgbPointCloudVector ret = new XYzNRgbPointCloudVector(kgeoPINVOKE.PointCloudSet_getXyzNRgbPointClouds(swigCPtr), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
}
