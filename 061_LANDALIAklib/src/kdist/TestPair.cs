/*
 * Wraps a native test pair by handle. The two createRef overloads build a pair from a condition
 * plus either two node vectors or two single nodes; the argument types pick the overload, and each
 * returns an owning wrapper or null. getFirst and getSecond read the two sides back as node sets,
 * and Dispose or the finalizer deletes the native pair once when owned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kdist {

/// <summary>
/// Two sets of geometric nodes whose distance is tested under one collision condition.
/// </summary>
public class TestPair : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Protected, so a derived wrapper can see and change whether this object deletes the native
  /// pair.
  /// </summary>
  protected bool swigCMemOwn;

  internal TestPair(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(TestPair obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~TestPair() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock keeps the finalizer and an explicit Dispose from both deleting; the handle is
    // zeroed, so the second caller skips everything.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kdistPINVOKE.delete_TestPair(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public static LANDALIA.klib.kdist.TestPair createRef(LANDALIA.klib.kgeo.GeometricNodeVector first, LANDALIA.klib.kgeo.GeometricNodeVector second, LANDALIA.klib.kdist.CollisionCondition condition) {
    // Null arguments reach the native call as zero handles, since getCPtr maps null to
    // IntPtr.Zero.
    IntPtr cPtr = kdistPINVOKE.TestPair_createRef__SWIG_0(LANDALIA.klib.kgeo.GeometricNodeVector.getCPtr(first), LANDALIA.klib.kgeo.GeometricNodeVector.getCPtr(second), LANDALIA.klib.kdist.CollisionCondition.getCPtr(condition));
    LANDALIA.klib.kdist.TestPair ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kdist.TestPair(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public static LANDALIA.klib.kdist.TestPair createRef(LANDALIA.klib.kgeo.GeometricNode first, LANDALIA.klib.kgeo.GeometricNode second, LANDALIA.klib.kdist.CollisionCondition condition) {
    // Same as the vector overload, except that each side is given as one node.
    IntPtr cPtr = kdistPINVOKE.TestPair_createRef__SWIG_1(LANDALIA.klib.kgeo.GeometricNode.getCPtr(first), LANDALIA.klib.kgeo.GeometricNode.getCPtr(second), LANDALIA.klib.kdist.CollisionCondition.getCPtr(condition));
    LANDALIA.klib.kdist.TestPair ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kdist.TestPair(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public LANDALIA.klib.kgeo.GeometricNodeSet getFirst() {
    IntPtr cPtr = kdistPINVOKE.TestPair_getFirst(swigCPtr);
    // Each call returns a new GeometricNodeSet wrapper marked as owner of the pointer it received,
    // so two calls yield two separate objects; a zero pointer gives null.
    LANDALIA.klib.kgeo.GeometricNodeSet ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNodeSet(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public LANDALIA.klib.kgeo.GeometricNodeSet getSecond() {
    IntPtr cPtr = kdistPINVOKE.TestPair_getSecond(swigCPtr);
    LANDALIA.klib.kgeo.GeometricNodeSet ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNodeSet(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
