/*
 * Holds the result of a primitive distance query: a distance, an integer object relation, and a
 * closest point on each of the two objects. There are three ways to build it, each offered both as
 * a constructor and as a createRef overload: distance only, relation plus distance, or both
 * closest points plus distance. The getters read the values back from the native object. Disposal
 * deletes the native object only while this wrapper owns it.
 */
namespace LANDALIA.klib.kdist {
using System;
using System.Runtime.InteropServices;

public class PrimitiveResult : IDisposable {
  /**
   * <enum name="RESULT_CODE">
   *  <enumitem Name="INSIDE"/>
   *  <enumitem Name="INTERSECTED"/>
   *  <enumitem Name="OUTSIDE"/>
   * </enum>
   */
  public enum RESULT_CODE {
    /// <summary>
    /// The values are -1, 0 and 1; OUTSIDE gets 1 implicitly because it follows INTERSECTED = 0.
    /// </summary>
    INSIDE = -1,
    INTERSECTED = 0,
    OUTSIDE
  }

  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object; cleared during disposal.
  /// </summary>
  private bool swigCMemOwnBase;
  internal PrimitiveResult(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PrimitiveResult obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PrimitiveResult() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock guards against an explicit Dispose racing the finalizer; the zeroed handle makes
    // repeat calls no-ops.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kdistPINVOKE.delete_PrimitiveResult(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Distance-only form, with no relation or closest points given.
  /// </summary>
  public PrimitiveResult(double distance) : this(kdistPINVOKE.new_PrimitiveResult__SWIG_0(distance), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Vectors are passed by handle, so a null vector reaches native code as a zero handle.
  /// </summary>
  public PrimitiveResult(LANDALIA.klib.kcore.Vector3 closestPoint1, LANDALIA.klib.kcore.Vector3 closestPoint2, double distance) : this(kdistPINVOKE.new_PrimitiveResult__SWIG_1(LANDALIA.klib.kcore.Vector3.getCPtr(closestPoint1), LANDALIA.klib.kcore.Vector3.getCPtr(closestPoint2), distance), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The relation is a plain int, so values outside -1..1 are not rejected on the managed side.
  /// </summary>
  public PrimitiveResult(int objectRelation, double distance) : this(kdistPINVOKE.new_PrimitiveResult__SWIG_2(objectRelation, distance), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public static PrimitiveResult createRef(double distance) {
    // The createRef overloads mirror the constructors but return null when native code returns a
    // zero pointer.
    IntPtr cPtr = kdistPINVOKE.PrimitiveResult_createRef__SWIG_0(distance);
    PrimitiveResult ret = (cPtr == IntPtr.Zero) ? null : new PrimitiveResult(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static PrimitiveResult createRef(int objectRelation, double distance) {
    IntPtr cPtr = kdistPINVOKE.PrimitiveResult_createRef__SWIG_1(objectRelation, distance);
    PrimitiveResult ret = (cPtr == IntPtr.Zero) ? null : new PrimitiveResult(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static PrimitiveResult createRef(LANDALIA.klib.kcore.Vector3 closestPoint1, LANDALIA.klib.kcore.Vector3 closestPoint2, double distance) {
    // Note the overload order differs from the constructors: here the closest-point form is the
    // third (__SWIG_2) native entry.
    IntPtr cPtr = kdistPINVOKE.PrimitiveResult_createRef__SWIG_2(LANDALIA.klib.kcore.Vector3.getCPtr(closestPoint1), LANDALIA.klib.kcore.Vector3.getCPtr(closestPoint2), distance);
    PrimitiveResult ret = (cPtr == IntPtr.Zero) ? null : new PrimitiveResult(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double getDistance() {
    double ret = kdistPINVOKE.PrimitiveResult_getDistance(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getObjectRelation() {
    // Returned as a raw int, not as RESULT_CODE.
    int ret = kdistPINVOKE.PrimitiveResult_getObjectRelation(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public LANDALIA.klib.kcore.Vector3 getClosestPointFirst() {
    // Never null here; the Vector3 wrapper takes ownership of the returned native point.
    LANDALIA.klib.kcore.Vector3 ret = new LANDALIA.klib.kcore.Vector3(kdistPINVOKE.PrimitiveResult_getClosestPointFirst(swigCPtr), true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public LANDALIA.klib.kcore.Vector3 getClosestPointSecond() {
    // Same wrapping rule as getClosestPointFirst.
    LANDALIA.klib.kcore.Vector3 ret = new LANDALIA.klib.kcore.Vector3(kdistPINVOKE.PrimitiveResult_getClosestPointSecond(swigCPtr), true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
