/*
 * Wraps a native planner setup object built from a set of kinematic structures, a distance
 * calculator and a tcpID string. Callers configure it through its setters, run solve with a time
 * limit and read the result back with getSolutionPath. Every method passes this object's handle
 * and the arguments' handles to a kplanPINVOKE entry point, then rethrows any exception the native
 * side left pending. Arguments go through getCPtr, which leaves their ownership unchanged, and a
 * null argument becomes a zero handle.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kplan {

public class PlannerSetup : IDisposable {
  /// <summary>
  /// Native handle, zeroed after disposal so repeated Dispose calls do nothing.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Whether Dispose deletes the native setup; both creation paths set it.
  /// </summary>
  private bool swigCMemOwnBase;

  internal PlannerSetup(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PlannerSetup obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PlannerSetup() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock keeps a finalizer and an explicit Dispose from both deleting; the flag is cleared
  /// before the delete.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kplanPINVOKE.delete_PlannerSetup(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Static alternative to the constructor: it returns null instead of a wrapper when the native
  /// side yields a zero pointer, and a non-null result owns its native object.
  /// </summary>
  public static PlannerSetup createRef(LANDALIA.klib.kkin.KinematicsStructureRefVector robots, LANDALIA.klib.kdist.BaseDistanceCalculator distanceCalculator, string tcpID) {
    IntPtr cPtr = kplanPINVOKE.PlannerSetup_createRef(LANDALIA.klib.kkin.KinematicsStructureRefVector.getCPtr(robots), LANDALIA.klib.kdist.BaseDistanceCalculator.getCPtr(distanceCalculator), tcpID);
    PlannerSetup ret = (cPtr == IntPtr.Zero) ? null : new PlannerSetup(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Owning wrapper that, unlike createRef, wraps whatever pointer comes back, then throws if the
  /// native call left an exception pending.
  /// </summary>
  public PlannerSetup(LANDALIA.klib.kkin.KinematicsStructureRefVector robots, LANDALIA.klib.kdist.BaseDistanceCalculator distanceCalculator, string tcpID) : this(kplanPINVOKE.new_PlannerSetup(LANDALIA.klib.kkin.KinematicsStructureRefVector.getCPtr(robots), LANDALIA.klib.kdist.BaseDistanceCalculator.getCPtr(distanceCalculator), tcpID), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setViaPositions(LANDALIA.klib.kkin.JointPath viaPositions) {
    kplanPINVOKE.PlannerSetup_setViaPositions(swigCPtr, LANDALIA.klib.kkin.JointPath.getCPtr(viaPositions));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each overload of simplifySolution and visualizeSolutionPath maps to its own native entry
  /// point; the shorter forms leave out the trailing arguments.
  /// </summary>
  public void simplifySolution(double timeLimit, bool simplifyMax) {
    kplanPINVOKE.PlannerSetup_simplifySolution__SWIG_0(swigCPtr, timeLimit, simplifyMax);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void simplifySolution(double timeLimit) {
    kplanPINVOKE.PlannerSetup_simplifySolution__SWIG_1(swigCPtr, timeLimit);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void solve(double timeLimit) {
    kplanPINVOKE.PlannerSetup_solve(swigCPtr, timeLimit);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The enum crosses the interop boundary as its int value, so PlannerType's numbering must match
  /// what the native side expects.
  /// </summary>
  public void setPlanner(PlannerType type) {
    kplanPINVOKE.PlannerSetup_setPlanner(swigCPtr, (int)type);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setWeights(LANDALIA.klib.kcore.VectorN weights) {
    kplanPINVOKE.PlannerSetup_setWeights(swigCPtr, LANDALIA.klib.kcore.VectorN.getCPtr(weights));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void clear() {
    kplanPINVOKE.PlannerSetup_clear(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// One overload takes a vector of PlannerPath and the other a JointPath; each goes to a separate
  /// native entry.
  /// </summary>
  public void setSolutionPath(PlannerPathVector solutionPath) {
    kplanPINVOKE.PlannerSetup_setSolutionPath__SWIG_0(swigCPtr, PlannerPathVector.getCPtr(solutionPath));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setSolutionPath(LANDALIA.klib.kkin.JointPath solutionPath) {
    kplanPINVOKE.PlannerSetup_setSolutionPath__SWIG_1(swigCPtr, LANDALIA.klib.kkin.JointPath.getCPtr(solutionPath));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void visualizeSolutionPath(LANDALIA.klib.kkin.JointPath solutionPath, int interpolatedPositions, int delayMs) {
    kplanPINVOKE.PlannerSetup_visualizeSolutionPath__SWIG_0(swigCPtr, LANDALIA.klib.kkin.JointPath.getCPtr(solutionPath), interpolatedPositions, delayMs);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void visualizeSolutionPath(LANDALIA.klib.kkin.JointPath solutionPath, int interpolatedPositions) {
    kplanPINVOKE.PlannerSetup_visualizeSolutionPath__SWIG_1(swigCPtr, LANDALIA.klib.kkin.JointPath.getCPtr(solutionPath), interpolatedPositions);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void visualizeSolutionPath(LANDALIA.klib.kkin.JointPath solutionPath) {
    kplanPINVOKE.PlannerSetup_visualizeSolutionPath__SWIG_2(swigCPtr, LANDALIA.klib.kkin.JointPath.getCPtr(solutionPath));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Wraps the returned pointer as is, with ownership set, so disposing the result deletes that
  /// native vector; createRef's null-on-zero rule is not applied here.
  /// </summary>
  public PlannerPathVector getSolutionPath() {
    PlannerPathVector ret = new PlannerPathVector(kplanPINVOKE.PlannerSetup_getSolutionPath(swigCPtr), true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Only the handle is passed; the visualizer wrapper keeps its own ownership flag, and so does
  /// the termination condition below.
  /// </summary>
  public void setPlannerVisualizer(PlannerVisualizer callback) {
    kplanPINVOKE.PlannerSetup_setPlannerVisualizer(swigCPtr, PlannerVisualizer.getCPtr(callback));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setTerminationCondition(PlannerTerminationCondition terminationCondition) {
    kplanPINVOKE.PlannerSetup_setTerminationCondition(swigCPtr, PlannerTerminationCondition.getCPtr(terminationCondition));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setStateValidityCheckingResolution(double resolution) {
    kplanPINVOKE.PlannerSetup_setStateValidityCheckingResolution(swigCPtr, resolution);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The joint is identified by the jointID string, passed through unchanged.
  /// </summary>
  public void lockJoint(string jointID) {
    kplanPINVOKE.PlannerSetup_lockJoint(swigCPtr, jointID);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setIgnoreApproximateSolution(bool ignoreApproximate) {
    kplanPINVOKE.PlannerSetup_setIgnoreApproximateSolution(swigCPtr, ignoreApproximate);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same argument order as PlannerSpaceStateValidator.setPlannerSpace: rootNode and origin go by
  /// handle, the three dimensions as doubles.
  /// </summary>
  public void setPlannerSpace(string tcpID, LANDALIA.klib.kgeo.GeometricNode rootNode, LANDALIA.klib.kcore.HMatrix origin, double length, double width, double height) {
    kplanPINVOKE.PlannerSetup_setPlannerSpace(swigCPtr, tcpID, LANDALIA.klib.kgeo.GeometricNode.getCPtr(rootNode), LANDALIA.klib.kcore.HMatrix.getCPtr(origin), length, width, height);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

}
}
