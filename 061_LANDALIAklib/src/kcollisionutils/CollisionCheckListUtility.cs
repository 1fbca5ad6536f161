/*
 * Exposes static native operations that combine several CollisionCheckList objects, given as a
 * CollisionCheckListVector, into one list using a supplied distance calculator. Each operation
 * passes the native pointers through kcollisionutilsPINVOKE. It wraps a nonzero result as an
 * owning CollisionCheckList, returns null for a zero pointer, and then rethrows any pending native
 * exception. The instance itself carries only a native handle, with the same dispose-once
 * lifecycle as CollisionCheckList.
 */
namespace LANDALIA.klib.kcollisionutils {

using System;
using System.Runtime.InteropServices;

public class CollisionCheckListUtility : IDisposable {
  /// <summary>
  /// Native pointer for this instance; none of the static methods read it.
  /// </summary>
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal CollisionCheckListUtility(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CollisionCheckListUtility obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CollisionCheckListUtility() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock keeps an explicit Dispose and the finalizer from both deleting; the owner flag is
    // cleared before the delete and the handle zeroed after it.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kcollisionutilsPINVOKE.delete_CollisionCheckListUtility(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public static CollisionCheckList optimizeCollisionCheckList(CollisionCheckListVector collisionCheckLists, LANDALIA.klib.kdist.BaseDistanceCalculator distanceCalculator, int iterForCheckCollisions, CollisionCheckTermination termination) {
    IntPtr cPtr = kcollisionutilsPINVOKE.CollisionCheckListUtility_optimizeCollisionCheckList__SWIG_0(CollisionCheckListVector.getCPtr(collisionCheckLists), LANDALIA.klib.kdist.BaseDistanceCalculator.getCPtr(distanceCalculator), iterForCheckCollisions, CollisionCheckTermination.getCPtr(termination));
    // The result is wrapped as owner, so disposing the returned list deletes its native object.
    CollisionCheckList ret = (cPtr == IntPtr.Zero) ? null : new CollisionCheckList(cPtr, true);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each shorter overload drops trailing arguments and calls its own native entry point, so the
  /// omitted values are chosen on the native side.
  /// </summary>
  public static CollisionCheckList optimizeCollisionCheckList(CollisionCheckListVector collisionCheckLists, LANDALIA.klib.kdist.BaseDistanceCalculator distanceCalculator, int iterForCheckCollisions) {
    IntPtr cPtr = kcollisionutilsPINVOKE.CollisionCheckListUtility_optimizeCollisionCheckList__SWIG_1(CollisionCheckListVector.getCPtr(collisionCheckLists), LANDALIA.klib.kdist.BaseDistanceCalculator.getCPtr(distanceCalculator), iterForCheckCollisions);
    CollisionCheckList ret = (cPtr == IntPtr.Zero) ? null : new CollisionCheckList(cPtr, true);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static CollisionCheckList optimizeCollisionCheckList(CollisionCheckListVector collisionCheckLists, LANDALIA.klib.kdist.BaseDistanceCalculator distanceCalculator) {
    IntPtr cPtr = kcollisionutilsPINVOKE.CollisionCheckListUtility_optimizeCollisionCheckList__SWIG_2(CollisionCheckListVector.getCPtr(collisionCheckLists), LANDALIA.klib.kdist.BaseDistanceCalculator.getCPtr(distanceCalculator));
    CollisionCheckList ret = (cPtr == IntPtr.Zero) ? null : new CollisionCheckList(cPtr, true);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static CollisionCheckList mergeCollisionCheckLists(CollisionCheckListVector collisionCheckLists, LANDALIA.klib.kdist.BaseDistanceCalculator distanceCalculator) {
    // Follows the same wrapping rule as the optimize overloads: a zero pointer gives null, and
    // anything else gives an owning CollisionCheckList.
    IntPtr cPtr = kcollisionutilsPINVOKE.CollisionCheckListUtility_mergeCollisionCheckLists(CollisionCheckListVector.getCPtr(collisionCheckLists), LANDALIA.klib.kdist.BaseDistanceCalculator.getCPtr(distanceCalculator));
    CollisionCheckList ret = (cPtr == IntPtr.Zero) ? null : new CollisionCheckList(cPtr, true);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Creates a native instance owned by this wrapper and rethrows any exception left pending by
  /// that creation.
  /// </summary>
  public CollisionCheckListUtility() : this(kcollisionutilsPINVOKE.new_CollisionCheckListUtility(), true) {
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
