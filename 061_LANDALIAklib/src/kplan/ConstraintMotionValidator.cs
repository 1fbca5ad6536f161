/*
 * Wraps a native motion validator built from a collision constraint and exposes it to the planner
 * as a BaseMotionValidator. The base class holds the upcast pointer with its own ownership, while
 * this class keeps the original pointer. Dispose releases this class's handle and then calls
 * base.Dispose under the same lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kplan {

/// <summary>
/// Accepts a motion between two planner states when the collision constraint holds along it.
/// </summary>
public class ConstraintMotionValidator : BaseMotionValidator {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal ConstraintMotionValidator(IntPtr cPtr, bool cMemoryOwn) : base(kplanPINVOKE.ConstraintMotionValidator_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ConstraintMotionValidator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kplanPINVOKE.delete_ConstraintMotionValidator(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// A null constraint is sent as a zero pointer, and a zero result becomes null. A pending native
  /// error is thrown in place of the result.
  /// </summary>
  public static LANDALIA.klib.kplan.ConstraintMotionValidator createRef(LANDALIA.klib.kplan.CollisionConstraint constraint) {
    IntPtr cPtr = kplanPINVOKE.ConstraintMotionValidator_createRef(LANDALIA.klib.kplan.CollisionConstraint.getCPtr(constraint));
    LANDALIA.klib.kplan.ConstraintMotionValidator ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kplan.ConstraintMotionValidator(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
