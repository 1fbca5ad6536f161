/*
 * Wraps a native collision-check list behind a managed handle: each public method passes swigCPtr
 * to a kcollisionutilsPINVOKE entry point, then rethrows any exception the native side left
 * pending. Building from a CompositeKinematicsStructureVector, or calling createRef, gives a
 * wrapper that owns the native object. Dispose or the finalizer deletes that object once and then
 * zeroes the handle. Recalculating the list and reading the distance calculator, test pairs and
 * structures all act on that one native object, so calls made after Dispose pass a zero pointer to
 * native code.
 */
namespace LANDALIA.klib.kcollisionutils {

using System;
using System.Runtime.InteropServices;

public class CollisionCheckList : IDisposable {
  /// <summary>
  /// Native pointer paired with this wrapper; HandleRef keeps the wrapper from being collected
  /// while a native call that uses the pointer is still running.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object on dispose; wrappers built with false
  /// only borrow it.
  /// </summary>
  private bool swigCMemOwnBase;

  internal CollisionCheckList(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Lets other wrappers pass this object to native calls; a null wrapper becomes a zero pointer
  /// instead of a NullReferenceException.
  /// </summary>
  internal static HandleRef getCPtr(CollisionCheckList obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only when Dispose was never called, since Dispose suppresses finalization.
  /// </summary>
  ~CollisionCheckList() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock orders an explicit Dispose against the finalizer or a second Dispose, so the native
    // delete can run at most once.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          // The flag is cleared before the delete, so a repeated call sees no ownership even if
          // the delete throws.
          swigCMemOwnBase = false;
          kcollisionutilsPINVOKE.delete_CollisionCheckList(swigCPtr);
        }
        // Once the handle is zero, later Dispose calls do nothing.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The native object is created first and handed to the internal constructor with ownership set;
  /// only then is any pending native exception rethrown.
  /// </summary>
  public CollisionCheckList(CompositeKinematicsStructureVector compositeKinStructures) : this(kcollisionutilsPINVOKE.new_CollisionCheckList(CompositeKinematicsStructureVector.getCPtr(compositeKinStructures)), true) {
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public static CollisionCheckList createRef(CompositeKinematicsStructureVector compositeKinStructures) {
    IntPtr cPtr = kcollisionutilsPINVOKE.CollisionCheckList_createRef(CompositeKinematicsStructureVector.getCPtr(compositeKinStructures));
    // A zero pointer from native code becomes null rather than a wrapper around nothing.
    CollisionCheckList ret = (cPtr == IntPtr.Zero) ? null : new CollisionCheckList(cPtr, true);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setDistanceCalculator(LANDALIA.klib.kdist.BaseDistanceCalculator distanceCalculator) {
    kcollisionutilsPINVOKE.CollisionCheckList_setDistanceCalculator(swigCPtr, LANDALIA.klib.kdist.BaseDistanceCalculator.getCPtr(distanceCalculator));
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public LANDALIA.klib.kdist.BaseDistanceCalculator getDistanceCalculator() {
    IntPtr cPtr = kcollisionutilsPINVOKE.CollisionCheckList_getDistanceCalculator(swigCPtr);
    // Each call builds a fresh wrapper with the ownership flag set for the returned pointer; a
    // zero pointer yields null.
    LANDALIA.klib.kdist.BaseDistanceCalculator ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kdist.BaseDistanceCalculator(cPtr, true);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void recalculateCollisionListSelfCollision(double minDistance) {
    kcollisionutilsPINVOKE.CollisionCheckList_recalculateCollisionListSelfCollision__SWIG_0(swigCPtr, minDistance);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The overloads without minDistance call separate native entry points, so the distance used in
  /// that case is chosen natively, not here.
  /// </summary>
  public void recalculateCollisionListSelfCollision() {
    kcollisionutilsPINVOKE.CollisionCheckList_recalculateCollisionListSelfCollision__SWIG_1(swigCPtr);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public void recalculateCollisionList(LANDALIA.klib.kgeo.GeometricNodeVector obstacles, double minDistance) {
    kcollisionutilsPINVOKE.CollisionCheckList_recalculateCollisionList__SWIG_0(swigCPtr, LANDALIA.klib.kgeo.GeometricNodeVector.getCPtr(obstacles), minDistance);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public void recalculateCollisionList(LANDALIA.klib.kgeo.GeometricNodeVector obstacles) {
    kcollisionutilsPINVOKE.CollisionCheckList_recalculateCollisionList__SWIG_1(swigCPtr, LANDALIA.klib.kgeo.GeometricNodeVector.getCPtr(obstacles));
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public void recalculateCollisionList(CompositeKinematicsStructureVector externalCompositeKinStructures, double minDistance) {
    kcollisionutilsPINVOKE.CollisionCheckList_recalculateCollisionList__SWIG_2(swigCPtr, CompositeKinematicsStructureVector.getCPtr(externalCompositeKinStructures), minDistance);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public void recalculateCollisionList(CompositeKinematicsStructureVector externalCompositeKinStructures) {
    kcollisionutilsPINVOKE.CollisionCheckList_recalculateCollisionList__SWIG_3(swigCPtr, CompositeKinematicsStructureVector.getCPtr(externalCompositeKinStructures));
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Unlike the other overloads, this one takes explicit test pairs and no distance.
  /// </summary>
  public void recalculateCollisionList(LANDALIA.klib.kdist.TestPairRefVector testPairs) {
    kcollisionutilsPINVOKE.CollisionCheckList_recalculateCollisionList__SWIG_4(swigCPtr, LANDALIA.klib.kdist.TestPairRefVector.getCPtr(testPairs));
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool determineCollisionState() {
    // The pending check runs after the call, so a native failure surfaces as an exception rather
    // than through this return value.
    bool ret = kcollisionutilsPINVOKE.CollisionCheckList_determineCollisionState(swigCPtr);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public LANDALIA.klib.kdist.TestPairRefVector getTestPairs() {
    // Here there is no zero-pointer check: the returned pointer is always wrapped with ownership,
    // unlike in createRef and getDistanceCalculator.
    LANDALIA.klib.kdist.TestPairRefVector ret = new LANDALIA.klib.kdist.TestPairRefVector(kcollisionutilsPINVOKE.CollisionCheckList_getTestPairs(swigCPtr), true);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public CompositeKinematicsStructureVector getCompositeKinematicsStructures() {
    CompositeKinematicsStructureVector ret = new CompositeKinematicsStructureVector(kcollisionutilsPINVOKE.CollisionCheckList_getCompositeKinematicsStructures(swigCPtr), true);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public CompositeKinematicsStructureVector getExternalCompositeKinematicsStructures() {
    CompositeKinematicsStructureVector ret = new CompositeKinematicsStructureVector(kcollisionutilsPINVOKE.CollisionCheckList_getExternalCompositeKinematicsStructures(swigCPtr), true);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public LANDALIA.klib.kkin.KinematicsStructureRefVector getAllKinStructuresInCollisionList() {
    LANDALIA.klib.kkin.KinematicsStructureRefVector ret = new LANDALIA.klib.kkin.KinematicsStructureRefVector(kcollisionutilsPINVOKE.CollisionCheckList_getAllKinStructuresInCollisionList(swigCPtr), true);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
