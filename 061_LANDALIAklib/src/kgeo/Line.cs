/*
 * Wraps a native line object, holding its start point, end point and width, in a managed class
 * derived from MeshBase. The constructors and the createRef factories get a native pointer through
 * kgeoPINVOKE. Each call is followed by a check that rethrows any exception the native side left
 * pending. The instance keeps two handles: the base holds an upcast handle and this class holds
 * the line handle. Dispose releases the line handle first and then hands over to the base.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class Line : MeshBase {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base is always told it owns the upcast handle, while deletion of the line handle itself
  /// follows cMemoryOwn.
  /// </summary>
  internal Line(IntPtr cPtr, bool cMemoryOwn) : base(kgeoPINVOKE.Line_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Line obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The flag is cleared before delete_Line so a second Dispose cannot free the pointer twice; the
  /// handle is zeroed whether or not it was owned.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kgeoPINVOKE.delete_Line(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public Line() : this(kgeoPINVOKE.new_Line__SWIG_0(), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public Line(LANDALIA.klib.kcore.Vector3 startPoint, LANDALIA.klib.kcore.Vector3 endPoint, double lineWidth) : this(kgeoPINVOKE.new_Line__SWIG_1(LANDALIA.klib.kcore.Vector3.getCPtr(startPoint), LANDALIA.klib.kcore.Vector3.getCPtr(endPoint), lineWidth), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public static Line createRef(LANDALIA.klib.kcore.Vector3 startPoint, LANDALIA.klib.kcore.Vector3 endPoint, double lineWidth) {
    IntPtr cPtr = kgeoPINVOKE.Line_createRef__SWIG_0(LANDALIA.klib.kcore.Vector3.getCPtr(startPoint), LANDALIA.klib.kcore.Vector3.getCPtr(endPoint), lineWidth);
    // A zero pointer yields null rather than a wrapper, so callers must check the result.
    Line ret = (cPtr == IntPtr.Zero) ? null : new Line(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Line createRef(LANDALIA.klib.kcore.Vector3 startPoint, LANDALIA.klib.kcore.Vector3 endPoint) {
    IntPtr cPtr = kgeoPINVOKE.Line_createRef__SWIG_1(LANDALIA.klib.kcore.Vector3.getCPtr(startPoint), LANDALIA.klib.kcore.Vector3.getCPtr(endPoint));
    Line ret = (cPtr == IntPtr.Zero) ? null : new Line(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public LANDALIA.klib.kcore.Vector3 getStartPoint() {
    // The returned pointer is wrapped with ownership set and without a null check, unlike the
    // createRef results.
    LANDALIA.klib.kcore.Vector3 ret = new LANDALIA.klib.kcore.Vector3(kgeoPINVOKE.Line_getStartPoint(swigCPtr), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public LANDALIA.klib.kcore.Vector3 getEndPoint() {
    LANDALIA.klib.kcore.Vector3 ret = new LANDALIA.klib.kcore.Vector3(kgeoPINVOKE.Line_getEndPoint(swigCPtr), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double getLineWidth() {
    double ret = kgeoPINVOKE.Line_getLineWidth(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}
}
