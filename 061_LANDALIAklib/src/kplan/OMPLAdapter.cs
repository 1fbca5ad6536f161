/*
 * Exposes a native planner adapter through the PlannerBase interface. Callers pick a planner by
 * number, install state and motion validators and a cost objective, set a start and goals, and
 * afterwards read results such as path length and the number of found states. The class has no
 * public constructor, so instances are built by wrapping an existing native pointer. Seeding and
 * logging setup are static and use no instance handle. Each method forwards to kplanPINVOKE and
 * then rethrows any exception the native side left pending.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kplan {

public class OMPLAdapter : PlannerBase {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The upcast pointer is always given to PlannerBase with ownership true. cMemoryOwn only governs
  /// whether delete_OMPLAdapter runs for the handle stored here.
  /// </summary>
  internal OMPLAdapter(IntPtr cPtr, bool cMemoryOwn) : base(kplanPINVOKE.OMPLAdapter_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(OMPLAdapter obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Frees this class's handle first and then lets PlannerBase release its view of the same object.
  /// Both steps run under the lock, so a racing finalizer cannot interleave.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kplanPINVOKE.delete_OMPLAdapter(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The planner is chosen by an unsigned number; which values are accepted is decided on the
  /// native side.
  /// </summary>
  public void changePlanner(uint planner) {
    kplanPINVOKE.OMPLAdapter_changePlanner(swigCPtr, planner);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setStateValidator(LANDALIA.klib.kplan.BaseStateValidator sValidator) {
    kplanPINVOKE.OMPLAdapter_setStateValidator(swigCPtr, BaseStateValidator.getCPtr(sValidator));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setMotionValidator(LANDALIA.klib.kplan.BaseMotionValidator mValidator) {
    kplanPINVOKE.OMPLAdapter_setMotionValidator(swigCPtr, BaseMotionValidator.getCPtr(mValidator));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Takes no validator, unlike setMotionValidator, so the native side decides what the motion
  /// validator is reset to.
  /// </summary>
  public void resetMotionValidator() {
    kplanPINVOKE.OMPLAdapter_resetMotionValidator(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setCostObjective(LANDALIA.klib.kplan.SWIGTYPE_p_ompl__base__OptimizationObjectivePtr optOjective) {
    kplanPINVOKE.OMPLAdapter_setCostObjective(swigCPtr, SWIGTYPE_p_ompl__base__OptimizationObjectivePtr.getCPtr(optOjective));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Overrides the PlannerBase member, so a call through a PlannerBase reference reaches this
  /// native adapter.
  /// </summary>
  public override void setStartConfig(Config start) {
    kplanPINVOKE.OMPLAdapter_setStartConfig(swigCPtr, Config.getCPtr(start));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public override void addGoalConfig(Config goal) {
    kplanPINVOKE.OMPLAdapter_addGoalConfig(swigCPtr, Config.getCPtr(goal));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The returned vector is wrapped with ownership false, so disposing it never frees native
  /// memory. getSpaceInformation and getRobots, by contrast, return wrappers created with ownership
  /// true.
  /// </summary>
  public ConfigVector getGoals() {
    ConfigVector ret = new ConfigVector(kplanPINVOKE.OMPLAdapter_getGoals(swigCPtr), false);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override void clearGoals() {
    kplanPINVOKE.OMPLAdapter_clearGoals(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Static and given no instance handle, so the seed is not tied to any single adapter.
  /// </summary>
  public static void setSeed(uint seed) {
    kplanPINVOKE.OMPLAdapter_setSeed(seed);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint getType() {
    uint ret = kplanPINVOKE.OMPLAdapter_getType(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getName() {
    string ret = kplanPINVOKE.OMPLAdapter_getName(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double getPathLength() {
    double ret = kplanPINVOKE.OMPLAdapter_getPathLength(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint getAmountOfFoundStates() {
    uint ret = kplanPINVOKE.OMPLAdapter_getAmountOfFoundStates(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual LANDALIA.klib.kplan.SpaceInformationPtr getSpaceInformation() {
    LANDALIA.klib.kplan.SpaceInformationPtr ret = new LANDALIA.klib.kplan.SpaceInformationPtr(kplanPINVOKE.OMPLAdapter_getSpaceInformation(swigCPtr), true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// One of two overloads: this one passes no path, and the other forwards pathToLogfile as a
  /// string.
  /// </summary>
  public static void initOmplLogging() {
    kplanPINVOKE.OMPLAdapter_initOmplLogging__SWIG_0();
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public static void initOmplLogging(string pathToLogfile) {
    kplanPINVOKE.OMPLAdapter_initOmplLogging__SWIG_1(pathToLogfile);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each call returns a new owning wrapper around the native robot list.
  /// </summary>
  public LANDALIA.klib.kkin.KinematicsStructureRefVector getRobots() {
    LANDALIA.klib.kkin.KinematicsStructureRefVector ret = new LANDALIA.klib.kkin.KinematicsStructureRefVector(kplanPINVOKE.OMPLAdapter_getRobots(swigCPtr), true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
