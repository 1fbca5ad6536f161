/*
 * Wraps a native state validator made from a collision constraint so it can be used wherever a
 * BaseStateValidator is expected. Two handles are kept: BaseStateValidator gets the pointer
 * returned by the upcast call and always owns it. This class keeps the original pointer with the
 * ownership flag it was given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kplan {

/// <summary>
/// Accepts a planner state when the collision constraint holds for it.
/// </summary>
public class ConstraintStateValidator : BaseStateValidator {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal ConstraintStateValidator(IntPtr cPtr, bool cMemoryOwn) : base(kplanPINVOKE.ConstraintStateValidator_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ConstraintStateValidator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Releases the derived handle first, then calls base.Dispose inside the same lock, which Monitor
  /// allows because the lock is reentrant.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kplanPINVOKE.delete_ConstraintStateValidator(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public static LANDALIA.klib.kplan.ConstraintStateValidator createRef(LANDALIA.klib.kplan.CollisionConstraint constraint) {
    IntPtr cPtr = kplanPINVOKE.ConstraintStateValidator_createRef(LANDALIA.klib.kplan.CollisionConstraint.getCPtr(constraint));
    LANDALIA.klib.kplan.ConstraintStateValidator ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kplan.ConstraintStateValidator(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
