/*
 * Wraps a native state validator built from a space-information pointer, a set of kinematic
 * structures and a distance calculator. It owns its native object when created through createRef
 * or the constructor, deletes it at most once on dispose, and rethrows any native exception left
 * pending after each call. Visualizer and planner-space settings are forwarded by handle.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kplan {

public class PlannerSpaceStateValidator : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Ownership flag; Dispose deletes the native validator only while it is set.
  /// </summary>
  private bool swigCMemOwnBase;

  internal PlannerSpaceStateValidator(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PlannerSpaceStateValidator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PlannerSpaceStateValidator() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Locking, clearing the flag before the delete and zeroing the handle after make a second
  /// Dispose a no-op.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kplanPINVOKE.delete_PlannerSpaceStateValidator(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Returns null on a zero native pointer, otherwise an owning wrapper; the public constructor
  /// does the same construction without the null check.
  /// </summary>
  public static PlannerSpaceStateValidator createRef(SpaceInformationPtr si, LANDALIA.klib.kkin.KinematicsStructureRefVector robots, LANDALIA.klib.kdist.BaseDistanceCalculator distChecker) {
    IntPtr cPtr = kplanPINVOKE.PlannerSpaceStateValidator_createRef(SpaceInformationPtr.getCPtr(si), LANDALIA.klib.kkin.KinematicsStructureRefVector.getCPtr(robots), LANDALIA.klib.kdist.BaseDistanceCalculator.getCPtr(distChecker));
    PlannerSpaceStateValidator ret = (cPtr == IntPtr.Zero) ? null : new PlannerSpaceStateValidator(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public PlannerSpaceStateValidator(SpaceInformationPtr si, LANDALIA.klib.kkin.KinematicsStructureRefVector robots, LANDALIA.klib.kdist.BaseDistanceCalculator distChecker) : this(kplanPINVOKE.new_PlannerSpaceStateValidator(SpaceInformationPtr.getCPtr(si), LANDALIA.klib.kkin.KinematicsStructureRefVector.getCPtr(robots), LANDALIA.klib.kdist.BaseDistanceCalculator.getCPtr(distChecker)), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setPlannerVisualizer(PlannerVisualizer callback) {
    kplanPINVOKE.PlannerSpaceStateValidator_setPlannerVisualizer(swigCPtr, PlannerVisualizer.getCPtr(callback));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each call builds a new managed wrapper with ownership set, or returns null for a zero pointer,
  /// so two calls give two distinct objects.
  /// </summary>
  public PlannerVisualizer getPlannerVisualizer() {
    IntPtr cPtr = kplanPINVOKE.PlannerSpaceStateValidator_getPlannerVisualizer(swigCPtr);
    PlannerVisualizer ret = (cPtr == IntPtr.Zero) ? null : new PlannerVisualizer(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setPlannerSpace(string tcpID, LANDALIA.klib.kgeo.GeometricNode rootNode, LANDALIA.klib.kcore.HMatrix origin, double length, double width, double height) {
    kplanPINVOKE.PlannerSpaceStateValidator_setPlannerSpace(swigCPtr, tcpID, LANDALIA.klib.kgeo.GeometricNode.getCPtr(rootNode), LANDALIA.klib.kcore.HMatrix.getCPtr(origin), length, width, height);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

}
}
