/*
 * Exposes a Point3Set through the IXyzPointCloud base, so point-cloud code can read, add and count
 * points against a native point set. It keeps its own handle beside the upcast one given to the
 * base and releases the derived handle first on Dispose.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class Point3SetAdapter : IXyzPointCloud {
  private new HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// Base ownership of the upcast pointer is fixed at true; cMemoryOwn applies to the derived
  /// pointer.
  /// </summary>
  internal Point3SetAdapter(IntPtr cPtr, bool cMemoryOwn) : base(kgeoPINVOKE.Point3SetAdapter_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Point3SetAdapter obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kgeoPINVOKE.delete_Point3SetAdapter(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public Point3SetAdapter() : this(kgeoPINVOKE.new_Point3SetAdapter__SWIG_0(), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public Point3SetAdapter(Point3Set pointSet) : this(kgeoPINVOKE.new_Point3SetAdapter__SWIG_1(Point3Set.getCPtr(pointSet)), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public static Point3SetAdapter createRef(Point3Set pointSet) {
    IntPtr cPtr = kgeoPINVOKE.Point3SetAdapter_createRef(Point3Set.getCPtr(pointSet));
    Point3SetAdapter ret = cPtr == IntPtr.Zero ? null : new Point3SetAdapter(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a new IXyzPoint wrapper constructed with ownership true, not a Point3Adapter, or null
  /// for a zero pointer. The index i is unsigned.
  /// </summary>
  public override IXyzPoint getPoint(uint i) {
    IntPtr cPtr = kgeoPINVOKE.Point3SetAdapter_getPoint(swigCPtr, i);
    IXyzPoint ret = cPtr == IntPtr.Zero ? null : new IXyzPoint(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The point is passed by its native handle, and this wrapper keeps no managed reference to it.
  /// </summary>
  public override void addPoint(IXyzPoint point) {
    kgeoPINVOKE.Point3SetAdapter_addPoint(swigCPtr, IXyzPoint.getCPtr(point));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The count comes back as a uint straight from the native call.
  /// </summary>
  public override uint getNumPoints() {
    uint ret = kgeoPINVOKE.Point3SetAdapter_getNumPoints(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
