/*
 * Builds and wraps a native OMPL planning adapter for a set of robots, checked by a state
 * validator and a motion validator. The Planner enum names the planner choices, and a caller
 * passes one to createRef as a uint. createRef hands every argument to native code as a handle or
 * a number. Like the other derived wrappers, it keeps its own pointer alongside the upcast pointer
 * held by OMPLAdapter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kplan {

/// <summary>
/// The OMPL adapter planning in the joint space of the given robots with one of the geometric planners.
/// </summary>
public class GeometricOMPLAdapter : OMPLAdapter {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal GeometricOMPLAdapter(IntPtr cPtr, bool cMemoryOwn) : base(kplanPINVOKE.GeometricOMPLAdapter_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(GeometricOMPLAdapter obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kplanPINVOKE.delete_GeometricOMPLAdapter(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>The OMPL geometric planners the adapter can run; the number crosses to native code.</summary>
  public enum Planner {
    RRTConnect = 0,
    RRT = 1,
    RRTstar = 2,
    RRTstarTP = 3,
    PRM = 4,
    LazyPRM = 5,
    KPIECE1 = 6,
    BKPIECE1 = 7,
    LBKPIECE1 = 8,
    BiTRRT = 9,
    SBL = 10,
    EST = 11
  }

  /// <summary>
  /// plannerMode is a plain uint, so any number passes; (uint)Planner.PRM, for example, sends 4. A
  /// number beyond the enum goes through unchecked on this side.
  /// </summary>
  public static LANDALIA.klib.kplan.GeometricOMPLAdapter createRef(LANDALIA.klib.kkin.KinematicsStructureRefVector robots, LANDALIA.klib.kplan.ConstraintStateValidator stateValidator, LANDALIA.klib.kplan.ConstraintMotionValidator motionValidator, uint plannerMode) {
    IntPtr cPtr = kplanPINVOKE.GeometricOMPLAdapter_createRef(LANDALIA.klib.kkin.KinematicsStructureRefVector.getCPtr(robots), LANDALIA.klib.kplan.ConstraintStateValidator.getCPtr(stateValidator), LANDALIA.klib.kplan.ConstraintMotionValidator.getCPtr(motionValidator), plannerMode);
    LANDALIA.klib.kplan.GeometricOMPLAdapter ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kplan.GeometricOMPLAdapter(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
