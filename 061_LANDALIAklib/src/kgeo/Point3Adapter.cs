/*
 * Adapts a native 3D point to the IXyzPoint base, so it can be read and written through the base
 * class's getX/setX-style overrides. The object carries two handles. The base receives an upcast
 * pointer from Point3Adapter_SWIGSmartPtrUpcast, while this class keeps the original pointer for
 * its own native calls. Disposal releases the derived pointer first and then hands off to the base
 * Dispose inside the same lock.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class Point3Adapter : IXyzPoint {
  /// <summary>
  /// The new keyword hides the base member of the same name, and the methods here pass this pointer
  /// to their native calls.
  /// </summary>
  private new HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base gets the upcast pointer with ownership fixed at true, regardless of cMemoryOwn, which
  /// governs only the derived pointer.
  /// </summary>
  internal Point3Adapter(IntPtr cPtr, bool cMemoryOwn) : base(kgeoPINVOKE.Point3Adapter_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Point3Adapter obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kgeoPINVOKE.delete_Point3Adapter(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs after the derived pointer is released, so base cleanup happens once this object's own
      // handle is already zeroed.
      base.Dispose(disposing);
    }
  }

  public Point3Adapter() : this(kgeoPINVOKE.new_Point3Adapter__SWIG_0(), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public Point3Adapter(LANDALIA.klib.kcore.Vector3 point) : this(kgeoPINVOKE.new_Point3Adapter__SWIG_1(LANDALIA.klib.kcore.Vector3.getCPtr(point)), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public static Point3Adapter createRef(LANDALIA.klib.kcore.Vector3 point) {
    IntPtr cPtr = kgeoPINVOKE.Point3Adapter_createRef(LANDALIA.klib.kcore.Vector3.getCPtr(point));
    Point3Adapter ret = cPtr == IntPtr.Zero ? null : new Point3Adapter(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// These overrides of the base accessors route to Point3Adapter natives using the derived
  /// pointer.
  /// </summary>
  public override double getX() {
    double ret = kgeoPINVOKE.Point3Adapter_getX(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override double getY() {
    double ret = kgeoPINVOKE.Point3Adapter_getY(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override double getZ() {
    double ret = kgeoPINVOKE.Point3Adapter_getZ(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override void setX(double x) {
    kgeoPINVOKE.Point3Adapter_setX(swigCPtr, x);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public override void setY(double y) {
    kgeoPINVOKE.Point3Adapter_setY(swigCPtr, y);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public override void setZ(double z) {
    kgeoPINVOKE.Point3Adapter_setZ(swigCPtr, z);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Replaces the whole point from a Vector3 in one native call instead of three setter calls.
  /// </summary>
  public void setPoint(LANDALIA.klib.kcore.Vector3 point) {
    kgeoPINVOKE.Point3Adapter_setPoint(swigCPtr, LANDALIA.klib.kcore.Vector3.getCPtr(point));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
