/*
 * Groups static factory methods that turn a point cloud and a Material into a GeometricNode
 * through a native call. There is one create overload per point-cloud type: IXyzPointCloud,
 * IXyzNPointCloud, IXyzRgbPointCloud, IXyzNRgbPointCloud and IXyzRgbAPointCloud. The instance side
 * only manages a native handle. Dispose and the finalizer delete it when it is owned, and
 * swigRelease hands the raw handle out while giving up ownership.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class PointCloudFactory : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Protected, so subclasses can read or change ownership; swigRelease clears it to hand the
  /// pointer off.
  /// </summary>
  protected bool swigCMemOwn;

  internal PointCloudFactory(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PointCloudFactory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Transfers ownership of the native object out of this wrapper. It captures the handle, clears
  /// the flag so Dispose zeroes the handle without deleting, then returns the captured pointer. A
  /// null object yields a zero handle, and an unowned one throws ApplicationException.
  /// </summary>
  internal static HandleRef swigRelease(PointCloudFactory obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      // Must be cleared before Dispose, or Dispose would delete the native object being handed
      // out.
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  ~PointCloudFactory() {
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
          kgeoPINVOKE.delete_PointCloudFactory(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The overload is chosen at compile time from the argument's static type. The result is a new
  /// GeometricNode wrapper constructed with ownership true, or null for a zero pointer.
  /// </summary>
  public static GeometricNode create(IXyzPointCloud pointCloud, Material material) {
    IntPtr cPtr = kgeoPINVOKE.PointCloudFactory_create__SWIG_0(IXyzPointCloud.getCPtr(pointCloud), Material.getCPtr(material));
    GeometricNode ret = cPtr == IntPtr.Zero ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static GeometricNode create(IXyzNPointCloud pointCloud, Material material) {
    IntPtr cPtr = kgeoPINVOKE.PointCloudFactory_create__SWIG_1(IXyzNPointCloud.getCPtr(pointCloud), Material.getCPtr(material));
    GeometricNode ret = cPtr == IntPtr.Zero ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static GeometricNode create(IXyzRgbPointCloud pointCloud, Material material) {
    IntPtr cPtr = kgeoPINVOKE.PointCloudFactory_create__SWIG_2(IXyzRgbPointCloud.getCPtr(pointCloud), Material.getCPtr(material));
    GeometricNode ret = cPtr == IntPtr.Zero ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static GeometricNode create(IXyzNRgbPointCloud pointCloud, Material material) {
    IntPtr cPtr = kgeoPINVOKE.PointCloudFactory_create__SWIG_3(IXyzNRgbPointCloud.getCPtr(pointCloud), Material.getCPtr(material));
    GeometricNode ret = cPtr == IntPtr.Zero ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static GeometricNode create(IXyzRgbAPointCloud pointCloud, Material material) {
    IntPtr cPtr = kgeoPINVOKE.PointCloudFactory_create__SWIG_4(IXyzRgbAPointCloud.getCPtr(pointCloud), Material.getCPtr(material));
    GeometricNode ret = cPtr == IntPtr.Zero ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
