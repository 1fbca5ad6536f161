/*
 * Wraps a native cloud of points with normals, extending IXyzPointCloud. getXyzNPoint returns the
 * point at an index as an IXyzNPoint, and addPoint passes a point's pointer to the native cloud.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class IXyzNPointCloud : IXyzPointCloud {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base is built over an upcast of the same pointer and always owns it; cMemoryOwn covers
  /// only this class's pointer.
  /// </summary>
  internal IXyzNPointCloud(IntPtr cPtr, bool cMemoryOwn) : base(kgeoPINVOKE.IXyzNPointCloud_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IXyzNPointCloud obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kgeoPINVOKE.delete_IXyzNPointCloud(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public virtual IXyzNPoint getXyzNPoint(uint i) {
    IntPtr cPtr = kgeoPINVOKE.IXyzNPointCloud_getXyzNPoint(swigCPtr, i);
    // Each call builds a new owning wrapper; a zero pointer from the native side yields null.
    IXyzNPoint ret = (cPtr == IntPtr.Zero) ? null : new IXyzNPoint(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void addPoint(IXyzNPoint point) {
    // Passing null sends a zero handle, because getCPtr maps null to IntPtr.Zero.
    kgeoPINVOKE.IXyzNPointCloud_addPoint(swigCPtr, IXyzNPoint.getCPtr(point));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
