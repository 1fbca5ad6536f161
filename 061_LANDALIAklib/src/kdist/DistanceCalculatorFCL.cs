/*
 * Wraps a native distance calculator built from two collision-structure factories and exposes it
 * through BaseDistanceCalculator, so it can stand wherever that base type is expected. Every
 * method forwards swigCPtr to a kdistPINVOKE entry point and then checks SWIGPendingException, so
 * a failure on the native side is thrown right after the call that caused it. setTestPairSet and
 * getTestPairSet pass a TestPairSet to and from the native object that the collision, distance and
 * structure queries run on. Dispose releases this class's handle first and then the base class's
 * handle.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class DistanceCalculatorFCL : BaseDistanceCalculator {
  /// <summary>
  /// Handle used by this type's own entry points, kept apart from the base class's handle, which
  /// holds the pointer from DistanceCalculatorFCL_SWIGSmartPtrUpcast.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True while this wrapper must delete the native object; it is cleared before the delete so a
  /// second Dispose cannot delete twice.
  /// </summary>
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base always gets ownership of the upcast pointer, while this class's ownership follows
  /// cMemoryOwn; the two handles are released separately in Dispose.
  /// </summary>
  internal DistanceCalculatorFCL(IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.DistanceCalculatorFCL_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Lets other wrappers hand this object to native calls; a null object becomes a zero handle
  /// instead of throwing here.
  /// </summary>
  internal static HandleRef getCPtr(DistanceCalculatorFCL obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Locking on the instance stops the finalizer and an explicit Dispose from releasing the same
  /// handle at the same time.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      // A zero handle means this part is already released, so repeat calls go straight on to the
      // base class.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kdistPINVOKE.delete_DistanceCalculatorFCL(swigCPtr);
        }
        // Reset even when the object was not owned, so later calls pass a zero pointer rather than
        // a stale one.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs after this class's handle is gone, so the base class then releases its own handle in
      // turn.
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Creates a new native calculator that this wrapper owns; unlike createRef, a zero pointer from
  /// the native side is not turned into null.
  /// </summary>
  public DistanceCalculatorFCL(ICollisionStructureFactory collisionObjectFactoryFirst, ICollisionStructureFactory collisionObjectFactorySecond) : this(kdistPINVOKE.new_DistanceCalculatorFCL(ICollisionStructureFactory.getCPtr(collisionObjectFactoryFirst), ICollisionStructureFactory.getCPtr(collisionObjectFactorySecond)), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null when the native side returns a zero pointer; otherwise the wrapper owns the new
  /// native object, and the pending-exception check runs after it is built.
  /// </summary>
  public static DistanceCalculatorFCL createRef(ICollisionStructureFactory collisionObjectFactoryFirst, ICollisionStructureFactory collisionObjectFactorySecond) {
    IntPtr cPtr = kdistPINVOKE.DistanceCalculatorFCL_createRef(ICollisionStructureFactory.getCPtr(collisionObjectFactoryFirst), ICollisionStructureFactory.getCPtr(collisionObjectFactorySecond));
    DistanceCalculatorFCL ret = (cPtr == IntPtr.Zero) ? null : new DistanceCalculatorFCL(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override void setTestPairSet(TestPairSet testPairSet) {
    kdistPINVOKE.DistanceCalculatorFCL_setTestPairSet(swigCPtr, TestPairSet.getCPtr(testPairSet));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each call builds a new owning TestPairSet wrapper around the returned pointer, or returns null
  /// for a zero pointer.
  /// </summary>
  public override TestPairSet getTestPairSet() {
    IntPtr cPtr = kdistPINVOKE.DistanceCalculatorFCL_getTestPairSet(swigCPtr);
    TestPairSet ret = (cPtr == IntPtr.Zero) ? null : new TestPairSet(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The returned map pointer is wrapped with no zero check, so unlike the other getters this never
  /// returns null.
  /// </summary>
  public SWIGTYPE_p_std__unordered_mapT_std__shared_ptrT_landalia__klib__kdist__TestPair_t_bool_t determineCollisionStateForAllTestPairs() {
    SWIGTYPE_p_std__unordered_mapT_std__shared_ptrT_landalia__klib__kdist__TestPair_t_bool_t ret = new SWIGTYPE_p_std__unordered_mapT_std__shared_ptrT_landalia__klib__kdist__TestPair_t_bool_t(kdistPINVOKE.DistanceCalculatorFCL_determineCollisionStateForAllTestPairs(swigCPtr), true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override bool determineCollisionState() {
    bool ret = kdistPINVOKE.DistanceCalculatorFCL_determineCollisionState(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override double calcDistance() {
    double ret = kdistPINVOKE.DistanceCalculatorFCL_calcDistance(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override double calcDistanceBetweenSafetyZones() {
    double ret = kdistPINVOKE.DistanceCalculatorFCL_calcDistanceBetweenSafetyZones(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The color is passed through as a handle; a zero pointer result comes back as null, and the
  /// narrow-phase getter below follows the same rule.
  /// </summary>
  public override LANDALIA.klib.kgeo.GeometricNode getBroadPhaseCollisionStructure(LANDALIA.klib.kgeo.Color color) {
    IntPtr cPtr = kdistPINVOKE.DistanceCalculatorFCL_getBroadPhaseCollisionStructure(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override LANDALIA.klib.kgeo.GeometricNode getNarrowPhaseCollisionStructure(LANDALIA.klib.kgeo.Color color) {
    IntPtr cPtr = kdistPINVOKE.DistanceCalculatorFCL_getNarrowPhaseCollisionStructure(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
