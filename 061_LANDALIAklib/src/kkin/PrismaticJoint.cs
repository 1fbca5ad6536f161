/*
 * Wraps a native joint object, derived from Joint, that is built from an axis, a geometric node
 * and one to three intervals of limits. The constructors and createRef overloads differ only in
 * how many intervals they pass. Rendering, scaling and casting from a plain Joint forward to
 * native calls and wrap any returned pointer. Like other derived wrappers, it keeps its own native
 * pointer next to an upcast one held by Joint, and disposal releases its own first.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

public class PrismaticJoint : Joint {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// Joint receives the upcast pointer and always owns it, while this class keeps the original
  /// pointer and the caller's ownership flag for it.
  /// </summary>
  internal PrismaticJoint(IntPtr cPtr, bool cMemoryOwn) : base(klib.kkin.kkinPINVOKE.PrismaticJoint_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PrismaticJoint obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Deletes through this class's own pointer only when it owns it, then lets Joint release its
  /// upcast handle. The flag is cleared first and the handle zeroed, so a second call does nothing
  /// here.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          klib.kkin.kkinPINVOKE.delete_PrismaticJoint(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public PrismaticJoint() : this(klib.kkin.kkinPINVOKE.new_PrismaticJoint__SWIG_0(), true) {
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each later overload adds one interval: position only, then velocity, then acceleration limits.
  /// This matches the createRef overloads below, except that the first createRef names its single
  /// interval minMaxLimits.
  /// </summary>
  public PrismaticJoint(klib.kcore.Vector3 axis, klib.kgeo.GeometricNode geometricNode, klib.kcore.RealInterval posLimits) : this(klib.kkin.kkinPINVOKE.new_PrismaticJoint__SWIG_1(klib.kcore.Vector3.getCPtr(axis), klib.kgeo.GeometricNode.getCPtr(geometricNode), klib.kcore.RealInterval.getCPtr(posLimits)), true) {
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public PrismaticJoint(klib.kcore.Vector3 axis, klib.kgeo.GeometricNode geometricNode, klib.kcore.RealInterval posLimits, klib.kcore.RealInterval velLimits) : this(klib.kkin.kkinPINVOKE.new_PrismaticJoint__SWIG_2(klib.kcore.Vector3.getCPtr(axis), klib.kgeo.GeometricNode.getCPtr(geometricNode), klib.kcore.RealInterval.getCPtr(posLimits), klib.kcore.RealInterval.getCPtr(velLimits)), true) {
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public PrismaticJoint(klib.kcore.Vector3 axis, klib.kgeo.GeometricNode geometricNode, klib.kcore.RealInterval posLimits, klib.kcore.RealInterval velLimits, klib.kcore.RealInterval accLimits) : this(klib.kkin.kkinPINVOKE.new_PrismaticJoint__SWIG_3(klib.kcore.Vector3.getCPtr(axis), klib.kgeo.GeometricNode.getCPtr(geometricNode), klib.kcore.RealInterval.getCPtr(posLimits), klib.kcore.RealInterval.getCPtr(velLimits), klib.kcore.RealInterval.getCPtr(accLimits)), true) {
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null instead of throwing when the native side returns a zero pointer. Otherwise the
  /// new wrapper owns the native joint.
  /// </summary>
  public static PrismaticJoint createRef(klib.kcore.Vector3 axis, klib.kgeo.GeometricNode geometricNode, klib.kcore.RealInterval minMaxLimits) {
    IntPtr cPtr = klib.kkin.kkinPINVOKE.PrismaticJoint_createRef__SWIG_0(klib.kcore.Vector3.getCPtr(axis), klib.kgeo.GeometricNode.getCPtr(geometricNode), klib.kcore.RealInterval.getCPtr(minMaxLimits));
    PrismaticJoint ret = (cPtr == IntPtr.Zero) ? null : new PrismaticJoint(cPtr, true);
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static PrismaticJoint createRef(klib.kcore.Vector3 axis, klib.kgeo.GeometricNode geometricNode, klib.kcore.RealInterval posLimits, klib.kcore.RealInterval velLimits) {
    IntPtr cPtr = klib.kkin.kkinPINVOKE.PrismaticJoint_createRef__SWIG_1(klib.kcore.Vector3.getCPtr(axis), klib.kgeo.GeometricNode.getCPtr(geometricNode), klib.kcore.RealInterval.getCPtr(posLimits), klib.kcore.RealInterval.getCPtr(velLimits));
    PrismaticJoint ret = (cPtr == IntPtr.Zero) ? null : new PrismaticJoint(cPtr, true);
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static PrismaticJoint createRef(klib.kcore.Vector3 axis, klib.kgeo.GeometricNode geometricNode, klib.kcore.RealInterval posLimits, klib.kcore.RealInterval velLimits, klib.kcore.RealInterval accLimits) {
    IntPtr cPtr = klib.kkin.kkinPINVOKE.PrismaticJoint_createRef__SWIG_2(klib.kcore.Vector3.getCPtr(axis), klib.kgeo.GeometricNode.getCPtr(geometricNode), klib.kcore.RealInterval.getCPtr(posLimits), klib.kcore.RealInterval.getCPtr(velLimits), klib.kcore.RealInterval.getCPtr(accLimits));
    PrismaticJoint ret = (cPtr == IntPtr.Zero) ? null : new PrismaticJoint(cPtr, true);
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Overrides the Joint version so the native call runs on this class's own pointer. Scale and
  /// material pass straight through, and a zero result becomes null.
  /// </summary>
  public override klib.kgeo.GeometricNode renderAsGeometricNode(double scale, klib.kgeo.Material material) {
    IntPtr cPtr = klib.kkin.kkinPINVOKE.PrismaticJoint_renderAsGeometricNode(swigCPtr, scale, klib.kgeo.Material.getCPtr(material));
    klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new klib.kgeo.GeometricNode(cPtr, true);
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Forwards the factor to the native joint and keeps no managed state, then throws any exception
  /// the native call left pending.
  /// </summary>
  public void scale(double scale) {
    klib.kkin.kkinPINVOKE.PrismaticJoint_scale(swigCPtr, scale);
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passes the Joint's handle to the native cast, and a zero result gives null, which callers must
  /// check. A non-null result is a new wrapper that claims ownership, separate from the joint
  /// passed in.
  /// </summary>
  public static PrismaticJoint dynamicCast(Joint joint) {
    IntPtr cPtr = klib.kkin.kkinPINVOKE.PrismaticJoint_dynamicCast(Joint.getCPtr(joint));
    PrismaticJoint ret = (cPtr == IntPtr.Zero) ? null : new PrismaticJoint(cPtr, true);
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
