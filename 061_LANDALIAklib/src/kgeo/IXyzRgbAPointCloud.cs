/*
 * Wraps a native cloud of coloured points with alpha, extending IXyzRgbPointCloud. It adds
 * getXyzRgbAPoint for indexed reads and an addPoint overload for IXyzRgbAPoint.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class IXyzRgbAPointCloud : IXyzRgbPointCloud {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base is built over an upcast of the same native pointer and always owns it; cMemoryOwn
  /// governs only this class's pointer.
  /// </summary>
  internal IXyzRgbAPointCloud(IntPtr cPtr, bool cMemoryOwn) : base(kgeoPINVOKE.IXyzRgbAPointCloud_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IXyzRgbAPointCloud obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kgeoPINVOKE.delete_IXyzRgbAPointCloud(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public virtual IXyzRgbAPoint getXyzRgbAPoint(uint i) {
    IntPtr cPtr = kgeoPINVOKE.IXyzRgbAPointCloud_getXyzRgbAPoint(swigCPtr, i);
    // A zero pointer gives null; otherwise the caller gets an owning wrapper to dispose.
    IXyzRgbAPoint ret = (cPtr == IntPtr.Zero) ? null : new IXyzRgbAPoint(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void addPoint(IXyzRgbAPoint point) {
    // A null point is sent as a zero handle.
    kgeoPINVOKE.IXyzRgbAPointCloud_addPoint(swigCPtr, IXyzRgbAPoint.getCPtr(point));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
