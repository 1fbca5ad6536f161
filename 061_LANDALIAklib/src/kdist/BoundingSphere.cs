/*
 * Wraps a native bounding sphere, defined by a center, a relative center and a radius, as one kind
 * of IProximityStructure. Like the other derived wrappers, it keeps a derived handle plus an
 * upcast handle owned by the base, and Dispose clears both. Public constructors always own what
 * they create. The static createRef and createCopy return null when native code gives back a zero
 * pointer. Getters and setters read and write the native fields directly, and updateAbsValues
 * hands the native sphere an absolute transform.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class BoundingSphere : IProximityStructure {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal BoundingSphere(IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.BoundingSphere_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(BoundingSphere obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kdistPINVOKE.delete_BoundingSphere(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Chaining to this(..., true) builds the wrapper first. If native construction failed, the
  /// pending exception is thrown afterwards from inside the constructor body.
  /// </summary>
  public BoundingSphere() : this(kdistPINVOKE.new_BoundingSphere__SWIG_0(), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Both vectors are passed by handle, so a null Vector3 reaches native code as a zero pointer.
  /// </summary>
  public BoundingSphere(LANDALIA.klib.kcore.Vector3 center, LANDALIA.klib.kcore.Vector3 centerRelative, double radius) : this(kdistPINVOKE.new_BoundingSphere__SWIG_1(LANDALIA.klib.kcore.Vector3.getCPtr(center), LANDALIA.klib.kcore.Vector3.getCPtr(centerRelative), radius), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The copy is made by native code from src's handle. A null src is passed as a zero pointer
  /// rather than rejected here.
  /// </summary>
  public BoundingSphere(BoundingSphere src) : this(kdistPINVOKE.new_BoundingSphere__SWIG_2(BoundingSphere.getCPtr(src)), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Unlike the constructors, this factory checks for a zero pointer and returns null, so callers
  /// must handle a null result.
  /// </summary>
  public static BoundingSphere createRef() {
    IntPtr cPtr = kdistPINVOKE.BoundingSphere_createRef__SWIG_0();
    BoundingSphere ret = (cPtr == IntPtr.Zero) ? null : new BoundingSphere(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static BoundingSphere createRef(LANDALIA.klib.kcore.Vector3 center, LANDALIA.klib.kcore.Vector3 centerRelative, double radius) {
    IntPtr cPtr = kdistPINVOKE.BoundingSphere_createRef__SWIG_1(LANDALIA.klib.kcore.Vector3.getCPtr(center), LANDALIA.klib.kcore.Vector3.getCPtr(centerRelative), radius);
    BoundingSphere ret = (cPtr == IntPtr.Zero) ? null : new BoundingSphere(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns null when native code gives back a zero pointer, and otherwise a new owning wrapper.
  /// </summary>
  public static BoundingSphere createCopy(BoundingSphere src) {
    IntPtr cPtr = kdistPINVOKE.BoundingSphere_createCopy(BoundingSphere.getCPtr(src));
    BoundingSphere ret = (cPtr == IntPtr.Zero) ? null : new BoundingSphere(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Overrides the base proximity-structure method and passes the transform's handle to native
  /// code.
  /// </summary>
  public override void updateAbsValues(LANDALIA.klib.kcore.HMatrix absTransform) {
    kdistPINVOKE.BoundingSphere_updateAbsValues(swigCPtr, LANDALIA.klib.kcore.HMatrix.getCPtr(absTransform));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A zero native pointer comes back as null, and any other pointer becomes an owning
  /// GeometricNode wrapper.
  /// </summary>
  public override LANDALIA.klib.kgeo.GeometricNode getVisualRepresentation(LANDALIA.klib.kgeo.Color color) {
    IntPtr cPtr = kdistPINVOKE.BoundingSphere_getVisualRepresentation(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public LANDALIA.klib.kcore.Vector3 getCenter() {
    // The Vector3 wrapper is created with ownership true and no zero check, so disposing it
    // deletes the native vector it was handed.
    LANDALIA.klib.kcore.Vector3 ret = new LANDALIA.klib.kcore.Vector3(kdistPINVOKE.BoundingSphere_getCenter(swigCPtr), true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setCenter(LANDALIA.klib.kcore.Vector3 center) {
    kdistPINVOKE.BoundingSphere_setCenter(swigCPtr, LANDALIA.klib.kcore.Vector3.getCPtr(center));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public double getRadius() {
    double ret = kdistPINVOKE.BoundingSphere_getRadius(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setRadius(double radius) {
    // The radius goes to native code unchecked. Any range rule, such as rejecting negative values,
    // would live on the native side.
    kdistPINVOKE.BoundingSphere_setRadius(swigCPtr, radius);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
