/*
 * Wraps a native distance calculator built from two BaseCollisionStructureFactory objects, one for
 * the first and one for the second side of each test. Set a TestPairSet with setTestPairSet, then
 * query it through determineCollisionState, determineCollisionStateForAllTestPairs, calcDistance
 * or calcDistanceBetweenSafetyZones. The broad-phase and narrow-phase getters return
 * GeometricNodes coloured with the given Color. The BaseDistanceCalculator base holds an upcast
 * pointer, and this class holds the derived one. Every call rethrows a pending native error once
 * it returns.
 */
namespace LANDALIA.klib.kdist {
using System;
using System.Runtime.InteropServices;

/**
 * <classsynopsis language="csharp">
 *  <ooclass>
 *	<classname>PrimitiveDistanceCalculator</classname>
 *	<modifier role="inherits">public</modifier>
 *	<superclassname>LANDALIA.klib.kdist.BaseDistanceCalculator</superclassname>
 *  </ooclass>
 * </classsynopsis>
 *
 */
public class PrimitiveDistanceCalculator : BaseDistanceCalculator {
  /// <summary>
  /// Pointer to the derived native object; all calculator calls here pass it, not the base pointer.
  /// </summary>
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base always takes ownership of the upcast pointer; cMemoryOwn decides only whether this
  /// class deletes its own.
  /// </summary>
  internal PrimitiveDistanceCalculator(IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.PrimitiveDistanceCalculator_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PrimitiveDistanceCalculator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    // Disposal is locked and runs derived-first; the handle is zeroed so later calls to Dispose do
    // nothing.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kdistPINVOKE.delete_PrimitiveDistanceCalculator(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The two factories are passed by handle, and a null factory becomes a zero handle with no
  /// managed check.
  /// </summary>
  public PrimitiveDistanceCalculator(BaseCollisionStructureFactory collisionStructureFactoryFirst, BaseCollisionStructureFactory collisionStructureFactorySecond) : this(kdistPINVOKE.new_PrimitiveDistanceCalculator(BaseCollisionStructureFactory.getCPtr(collisionStructureFactoryFirst), BaseCollisionStructureFactory.getCPtr(collisionStructureFactorySecond)), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public static PrimitiveDistanceCalculator createRef(BaseCollisionStructureFactory collisionStructureFactoryFirst, BaseCollisionStructureFactory collisionStructureFactorySecond) {
    // Same inputs as the constructor; a zero result yields null instead of a wrapper.
    IntPtr cPtr = kdistPINVOKE.PrimitiveDistanceCalculator_createRef(BaseCollisionStructureFactory.getCPtr(collisionStructureFactoryFirst), BaseCollisionStructureFactory.getCPtr(collisionStructureFactorySecond));
    PrimitiveDistanceCalculator ret = (cPtr == IntPtr.Zero) ? null : new PrimitiveDistanceCalculator(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override void setTestPairSet(TestPairSet testPairSet) {
    // A null set is passed as a zero handle.
    kdistPINVOKE.PrimitiveDistanceCalculator_setTestPairSet(swigCPtr, TestPairSet.getCPtr(testPairSet));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public override TestPairSet getTestPairSet() {
    IntPtr cPtr = kdistPINVOKE.PrimitiveDistanceCalculator_getTestPairSet(swigCPtr);
    // The returned TestPairSet wrapper owns its pointer, so disposing it deletes that native
    // object; null on a zero pointer.
    TestPairSet ret = (cPtr == IntPtr.Zero) ? null : new TestPairSet(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_std__unordered_mapT_std__shared_ptrT_landalia__klib__kdist__TestPair_t_bool_t determineCollisionStateForAllTestPairs() {
    // Wrapped without a null check, so the result is never null here; the wrapper takes ownership
    // (true) of the returned native map.
    SWIGTYPE_p_std__unordered_mapT_std__shared_ptrT_landalia__klib__kdist__TestPair_t_bool_t ret = new SWIGTYPE_p_std__unordered_mapT_std__shared_ptrT_landalia__klib__kdist__TestPair_t_bool_t(kdistPINVOKE.PrimitiveDistanceCalculator_determineCollisionStateForAllTestPairs(swigCPtr), true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override bool determineCollisionState() {
    // Returns the native boolean unchanged.
    bool ret = kdistPINVOKE.PrimitiveDistanceCalculator_determineCollisionState(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override double calcDistance() {
    // Returned as the native code computes it; no managed checks or adjustment are applied.
    double ret = kdistPINVOKE.PrimitiveDistanceCalculator_calcDistance(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override double calcDistanceBetweenSafetyZones() {
    // Forwarded like calcDistance, but to the native safety-zone variant.
    double ret = kdistPINVOKE.PrimitiveDistanceCalculator_calcDistanceBetweenSafetyZones(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override LANDALIA.klib.kgeo.GeometricNode getBroadPhaseCollisionStructure(LANDALIA.klib.kgeo.Color color) {
    // The Color is passed by handle; the returned node owns its native object, or is null on a
    // zero pointer.
    IntPtr cPtr = kdistPINVOKE.PrimitiveDistanceCalculator_getBroadPhaseCollisionStructure(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override LANDALIA.klib.kgeo.GeometricNode getNarrowPhaseCollisionStructure(LANDALIA.klib.kgeo.Color color) {
    // Same wrapping and null rule as the broad-phase getter.
    IntPtr cPtr = kdistPINVOKE.PrimitiveDistanceCalculator_getNarrowPhaseCollisionStructure(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
