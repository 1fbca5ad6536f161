/*
 * Wraps a native calculator built from a BaseCollisionChecker and a BaseDistanceCalculator, and
 * exposes the pair as another BaseDistanceCalculator. Because the second argument is itself a
 * BaseDistanceCalculator, one instance can be passed in as the distCalculator of another. Every
 * method forwards swigCPtr to a kdistPINVOKE entry point and then throws any exception the native
 * side queued. Dispose releases this class's handle before calling the base class, which releases
 * its own upcast handle.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class HybridCollisionDistanceCalculator : BaseDistanceCalculator {
  /// <summary>
  /// Handle used by this type's own entry points; the base class keeps a separate handle from
  /// HybridCollisionDistanceCalculator_SWIGSmartPtrUpcast.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True while this wrapper must delete the native object; it is cleared before the delete so
  /// repeat Dispose calls do nothing.
  /// </summary>
  private bool swigCMemOwnDerived;

  /// <summary>
  /// Base ownership is always true, but this class's ownership follows cMemoryOwn, so the two
  /// handles may differ in whether they delete.
  /// </summary>
  internal HybridCollisionDistanceCalculator(IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.HybridCollisionDistanceCalculator_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null calculator becomes a zero handle, so null can be handed to native calls without a
  /// managed exception here.
  /// </summary>
  internal static HandleRef getCPtr(HybridCollisionDistanceCalculator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    // The lock serializes the finalizer and an explicit Dispose on the same instance.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kdistPINVOKE.delete_HybridCollisionDistanceCalculator(swigCPtr);
        }
        // Cleared even when not owned, so no later call reuses the old pointer.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Called inside the same lock after this class's handle is gone.
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The checker and calculator are passed as handles, so a null argument reaches the native side
  /// as a zero pointer; a zero result yields null.
  /// </summary>
  public static HybridCollisionDistanceCalculator createRef(BaseCollisionChecker colliChecker, BaseDistanceCalculator distCalculator) {
    IntPtr cPtr = kdistPINVOKE.HybridCollisionDistanceCalculator_createRef(BaseCollisionChecker.getCPtr(colliChecker), BaseDistanceCalculator.getCPtr(distCalculator));
    HybridCollisionDistanceCalculator ret = (cPtr == IntPtr.Zero) ? null : new HybridCollisionDistanceCalculator(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Builds and owns the native object directly; a zero pointer result is wrapped as is rather than
  /// turned into null.
  /// </summary>
  public HybridCollisionDistanceCalculator(BaseCollisionChecker colliChecker, BaseDistanceCalculator distCalculator) : this(kdistPINVOKE.new_HybridCollisionDistanceCalculator(BaseCollisionChecker.getCPtr(colliChecker), BaseDistanceCalculator.getCPtr(distCalculator)), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The TestPairSet is passed by handle; a null set reaches the native side as a zero pointer.
  /// </summary>
  public override void setTestPairSet(TestPairSet testPairSet) {
    kdistPINVOKE.HybridCollisionDistanceCalculator_setTestPairSet(swigCPtr, TestPairSet.getCPtr(testPairSet));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A new owning TestPairSet wrapper is made on every call, or null for a zero pointer.
  /// </summary>
  public override TestPairSet getTestPairSet() {
    IntPtr cPtr = kdistPINVOKE.HybridCollisionDistanceCalculator_getTestPairSet(swigCPtr);
    TestPairSet ret = (cPtr == IntPtr.Zero) ? null : new TestPairSet(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// No zero check here, so the map wrapper is always created and never null.
  /// </summary>
  public SWIGTYPE_p_std__unordered_mapT_std__shared_ptrT_landalia__klib__kdist__TestPair_t_bool_t determineCollisionStateForAllTestPairs() {
    SWIGTYPE_p_std__unordered_mapT_std__shared_ptrT_landalia__klib__kdist__TestPair_t_bool_t ret = new SWIGTYPE_p_std__unordered_mapT_std__shared_ptrT_landalia__klib__kdist__TestPair_t_bool_t(kdistPINVOKE.HybridCollisionDistanceCalculator_determineCollisionStateForAllTestPairs(swigCPtr), true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override bool determineCollisionState() {
    bool ret = kdistPINVOKE.HybridCollisionDistanceCalculator_determineCollisionState(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override double calcDistance() {
    double ret = kdistPINVOKE.HybridCollisionDistanceCalculator_calcDistance(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Forwarded like calcDistance, but to its own native entry point.
  /// </summary>
  public override double calcDistanceBetweenSafetyZones() {
    double ret = kdistPINVOKE.HybridCollisionDistanceCalculator_calcDistanceBetweenSafetyZones(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A zero pointer from the native side is returned as null; otherwise the GeometricNode wrapper
  /// owns its native object.
  /// </summary>
  public override LANDALIA.klib.kgeo.GeometricNode getBroadPhaseCollisionStructure(LANDALIA.klib.kgeo.Color color) {
    IntPtr cPtr = kdistPINVOKE.HybridCollisionDistanceCalculator_getBroadPhaseCollisionStructure(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override LANDALIA.klib.kgeo.GeometricNode getNarrowPhaseCollisionStructure(LANDALIA.klib.kgeo.Color color) {
    IntPtr cPtr = kdistPINVOKE.HybridCollisionDistanceCalculator_getNarrowPhaseCollisionStructure(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
