/*
 * CosFactory exposes static native builders that each return a GeometricNode. The node is built
 * from either one axisLength or separate x, y and z lengths, with an optional Material and an
 * optional lineWidth. Each builder wraps a non-zero pointer as an owning GeometricNode, returns
 * null for a zero pointer, and then rethrows any pending native error. A CosFactory instance holds
 * its own native pointer with an ownership flag, and Dispose and swigRelease both work on that
 * flag.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kgeo {

public class CosFactory : IDisposable {
  private HandleRef swigCPtr;

  /// <summary>
  /// This is protected, so derived wrappers can read or clear it.
  /// </summary>
  protected bool swigCMemOwn;

  internal CosFactory(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CosFactory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// This hands the native object over to the caller. It saves the handle, clears ownership so that
  /// Dispose zeroes the handle without deleting, and then returns the saved handle. A wrapper that
  /// does not own its memory throws, and a null wrapper gives a zero handle.
  /// </summary>
  internal static HandleRef swigRelease(CosFactory obj) {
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

  ~CosFactory() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Ownership is cleared before delete_CosFactory runs, and the handle is zeroed whether or not
  /// the object is owned. Repeated calls therefore do nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kgeoPINVOKE.delete_CosFactory(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The overloads differ only in which native entry point they call. Leaving out lineWidth or
  /// material selects an entry point that takes no such argument.
  /// </summary>
  public static GeometricNode create(double axisLength, double lineWidth) {
    IntPtr cPtr = kgeoPINVOKE.CosFactory_create__SWIG_0(axisLength, lineWidth);
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static GeometricNode create(double axisLength) {
    IntPtr cPtr = kgeoPINVOKE.CosFactory_create__SWIG_1(axisLength);
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static GeometricNode create(double axisLength, Material material, double lineWidth) {
    IntPtr cPtr = kgeoPINVOKE.CosFactory_create__SWIG_2(axisLength, Material.getCPtr(material), lineWidth);
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static GeometricNode create(double axisLength, Material material) {
    IntPtr cPtr = kgeoPINVOKE.CosFactory_create__SWIG_3(axisLength, Material.getCPtr(material));
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// These overloads pass the three lengths separately, for example 1, 2 and 3, where the
  /// single-length forms pass one axisLength.
  /// </summary>
  public static GeometricNode create(double xAxisLength, double yAxisLength, double zAxisLength, double lineWidth) {
    IntPtr cPtr = kgeoPINVOKE.CosFactory_create__SWIG_4(xAxisLength, yAxisLength, zAxisLength, lineWidth);
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static GeometricNode create(double xAxisLength, double yAxisLength, double zAxisLength) {
    IntPtr cPtr = kgeoPINVOKE.CosFactory_create__SWIG_5(xAxisLength, yAxisLength, zAxisLength);
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Material is passed by its handle together with the lengths and lineWidth, in the order the
  /// native entry point declares.
  /// </summary>
  public static GeometricNode create(double xAxisLength, double yAxisLength, double zAxisLength, Material material, double lineWidth) {
    IntPtr cPtr = kgeoPINVOKE.CosFactory_create__SWIG_6(xAxisLength, yAxisLength, zAxisLength, Material.getCPtr(material), lineWidth);
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static GeometricNode create(double xAxisLength, double yAxisLength, double zAxisLength, Material material) {
    IntPtr cPtr = kgeoPINVOKE.CosFactory_create__SWIG_7(xAxisLength, yAxisLength, zAxisLength, Material.getCPtr(material));
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The constructor creates a native factory instance, even though every builder is static and
  /// needs no instance.
  /// </summary>
  public CosFactory() : this(kgeoPINVOKE.new_CosFactory(), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
