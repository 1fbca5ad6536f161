/*
 * Wraps a native point set that derives from the kcore Vector3s collection. It holds a derived
 * handle alongside the upcast one passed to the Vector3s base. Constructors and createRef
 * overloads build a default set, a set from a size, or a set from another Point3Set or Vector3s.
 * createCopy builds a new owned wrapper from an existing set's handle. An owned native object is
 * deleted once by Dispose, before the base wrapper releases its own handle.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class Point3Set : LANDALIA.klib.kcore.Vector3s {
  private new HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The Vector3s base is handed the upcast pointer with ownership true; cMemoryOwn governs only
  /// the derived pointer.
  /// </summary>
  internal Point3Set(IntPtr cPtr, bool cMemoryOwn) : base(kgeoPINVOKE.Point3Set_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Point3Set obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kgeoPINVOKE.delete_Point3Set(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Called inside the lock after the derived release, so base cleanup follows derived cleanup.
      base.Dispose(disposing);
    }
  }

  public Point3Set() : this(kgeoPINVOKE.new_Point3Set__SWIG_0(), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Overload resolution picks this constructor over the Vector3s one when the argument's static
  /// type is Point3Set, since that is the more specific type.
  /// </summary>
  public Point3Set(Point3Set src) : this(kgeoPINVOKE.new_Point3Set__SWIG_1(Point3Set.getCPtr(src)), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public Point3Set(LANDALIA.klib.kcore.Vector3s src) : this(kgeoPINVOKE.new_Point3Set__SWIG_2(LANDALIA.klib.kcore.Vector3s.getCPtr(src)), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The size is a uint, so a negative count cannot be passed.
  /// </summary>
  public Point3Set(uint size) : this(kgeoPINVOKE.new_Point3Set__SWIG_3(size), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public static Point3Set createRef() {
    IntPtr cPtr = kgeoPINVOKE.Point3Set_createRef__SWIG_0();
    Point3Set ret = cPtr == IntPtr.Zero ? null : new Point3Set(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Point3Set createRef(LANDALIA.klib.kcore.Vector3s points) {
    IntPtr cPtr = kgeoPINVOKE.Point3Set_createRef__SWIG_1(LANDALIA.klib.kcore.Vector3s.getCPtr(points));
    Point3Set ret = cPtr == IntPtr.Zero ? null : new Point3Set(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Point3Set createRef(uint size) {
    IntPtr cPtr = kgeoPINVOKE.Point3Set_createRef__SWIG_2(size);
    Point3Set ret = cPtr == IntPtr.Zero ? null : new Point3Set(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns null when the native call yields a zero pointer; otherwise the wrapper owns the
  /// result.
  /// </summary>
  public static Point3Set createCopy(Point3Set src) {
    IntPtr cPtr = kgeoPINVOKE.Point3Set_createCopy(Point3Set.getCPtr(src));
    Point3Set ret = cPtr == IntPtr.Zero ? null : new Point3Set(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
