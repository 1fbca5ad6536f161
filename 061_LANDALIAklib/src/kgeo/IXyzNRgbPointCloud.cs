/*
 * Wraps a native cloud of coloured points with normals, extending IXyzRgbPointCloud.
 * getXyzNRgbPoint reads a point by index, and an addPoint overload takes the richer point type.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class IXyzNRgbPointCloud : IXyzRgbPointCloud {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// Same two-pointer layout as the point wrappers: the base owns the upcast pointer, and this
  /// class keeps the original pointer.
  /// </summary>
  internal IXyzNRgbPointCloud(IntPtr cPtr, bool cMemoryOwn) : base(kgeoPINVOKE.IXyzNRgbPointCloud_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IXyzNRgbPointCloud obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kgeoPINVOKE.delete_IXyzNRgbPointCloud(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public virtual IXyzNRgbPoint getXyzNRgbPoint(uint i) {
    IntPtr cPtr = kgeoPINVOKE.IXyzNRgbPointCloud_getXyzNRgbPoint(swigCPtr, i);
    // The returned wrapper owns its pointer and must be disposed on its own; null means the native
    // call gave a zero pointer.
    IXyzNRgbPoint ret = (cPtr == IntPtr.Zero) ? null : new IXyzNRgbPoint(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void addPoint(IXyzNRgbPoint point) {
    // A null point goes across as a zero handle.
    kgeoPINVOKE.IXyzNRgbPointCloud_addPoint(swigCPtr, IXyzNRgbPoint.getCPtr(point));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
