/*
 * Wraps a native path simplifier that works on a pair of Path objects named in_ and out_ and
 * reports the outcome as a bool. It is built either from a SpaceInformationPtr or from a set of
 * robots, a distance calculator and two collision-checking flags. Both forms exist as constructors
 * and as createRef factories. simplify limits the work by a time in seconds or by a termination
 * condition; simplifyMax takes neither. After every native call, a pending native exception is
 * rethrown.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kplan {

public class PathSimplifier : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal PathSimplifier(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PathSimplifier obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PathSimplifier() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock serializes an explicit Dispose with the finalizer. Clearing the flag before
  /// delete_PathSimplifier stops a second delete.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kplanPINVOKE.delete_PathSimplifier(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Returns null when the native factory yields a zero pointer. The two bools are forwarded in the
  /// order given, so swapping them requests the other kind of collision checking.
  /// </summary>
  public static PathSimplifier createRef(LANDALIA.klib.kkin.KinematicsStructureRefVector robots, LANDALIA.klib.kdist.BaseDistanceCalculator distanceCalculator, bool doPostContinuousCollisionChecking, bool doCompleteContinuousCollisionChecking) {
    IntPtr cPtr = kplanPINVOKE.PathSimplifier_createRef__SWIG_0(LANDALIA.klib.kkin.KinematicsStructureRefVector.getCPtr(robots), LANDALIA.klib.kdist.BaseDistanceCalculator.getCPtr(distanceCalculator), doPostContinuousCollisionChecking, doCompleteContinuousCollisionChecking);
    PathSimplifier ret = (cPtr == IntPtr.Zero) ? null : new PathSimplifier(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static PathSimplifier createRef(LANDALIA.klib.kplan.SpaceInformationPtr spaceInformation) {
    IntPtr cPtr = kplanPINVOKE.PathSimplifier_createRef__SWIG_1(SpaceInformationPtr.getCPtr(spaceInformation));
    PathSimplifier ret = (cPtr == IntPtr.Zero) ? null : new PathSimplifier(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike createRef, a zero native pointer here gives a wrapper with a zero handle rather than
  /// null, and Dispose then skips deletion.
  /// </summary>
  public PathSimplifier(LANDALIA.klib.kplan.SpaceInformationPtr spaceInformation) : this(kplanPINVOKE.new_PathSimplifier__SWIG_0(SpaceInformationPtr.getCPtr(spaceInformation)), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A null robots vector or distance calculator is passed as a zero handle rather than being
  /// rejected here.
  /// </summary>
  public PathSimplifier(LANDALIA.klib.kkin.KinematicsStructureRefVector robots, LANDALIA.klib.kdist.BaseDistanceCalculator distanceCalculator, bool doPostContinuousCollisionChecking, bool doCompleteContinuousCollisionChecking) : this(kplanPINVOKE.new_PathSimplifier__SWIG_1(LANDALIA.klib.kkin.KinematicsStructureRefVector.getCPtr(robots), LANDALIA.klib.kdist.BaseDistanceCalculator.getCPtr(distanceCalculator), doPostContinuousCollisionChecking, doCompleteContinuousCollisionChecking), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Hands both Path handles to the native call, in_ first and out_ second; a null Path becomes a
  /// zero handle.
  /// </summary>
  public bool simplifyMax(Path in_, Path out_) {
    bool ret = kplanPINVOKE.PathSimplifier_simplifyMax(swigCPtr, Path.getCPtr(in_), Path.getCPtr(out_));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// maxTimeSeconds is a double, so fractions of a second can be given.
  /// </summary>
  public bool simplify(Path in_, Path out_, double maxTimeSeconds) {
    bool ret = kplanPINVOKE.PathSimplifier_simplify__SWIG_0(swigCPtr, Path.getCPtr(in_), Path.getCPtr(out_), maxTimeSeconds);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// ptc is an opaque wrapper passed only by its handle; any condition built elsewhere is accepted
  /// here without checks.
  /// </summary>
  public bool simplify(Path in_, Path out_, LANDALIA.klib.kplan.SWIGTYPE_p_ompl__base__PlannerTerminationCondition ptc) {
    bool ret = kplanPINVOKE.PathSimplifier_simplify__SWIG_1(swigCPtr, Path.getCPtr(in_), Path.getCPtr(out_), SWIGTYPE_p_ompl__base__PlannerTerminationCondition.getCPtr(ptc));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
