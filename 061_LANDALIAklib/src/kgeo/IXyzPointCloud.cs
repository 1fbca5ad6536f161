/*
 * Wraps a native point cloud. Points are added by pointer through addPoint, counted with
 * getNumPoints, and read back by index through getPoint. Derived cloud wrappers extend it with
 * typed getters and addPoint overloads.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class IXyzPointCloud : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IXyzPointCloud(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IXyzPointCloud obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IXyzPointCloud() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kgeoPINVOKE.delete_IXyzPointCloud(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The index is unsigned, so negative values cannot be passed; a zero native pointer comes back
  /// as null.
  /// </summary>
  public virtual IXyzPoint getPoint(uint i) {
    IntPtr cPtr = kgeoPINVOKE.IXyzPointCloud_getPoint(swigCPtr, i);
    // The new wrapper owns its pointer, so each call yields a separate object that needs its own
    // Dispose.
    IXyzPoint ret = (cPtr == IntPtr.Zero) ? null : new IXyzPoint(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void addPoint(IXyzPoint point) {
    // A null point is sent as a zero handle through getCPtr.
    kgeoPINVOKE.IXyzPointCloud_addPoint(swigCPtr, IXyzPoint.getCPtr(point));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returned as uint, matching the index type getPoint takes.
  /// </summary>
  public virtual uint getNumPoints() {
    uint ret = kgeoPINVOKE.IXyzPointCloud_getNumPoints(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
