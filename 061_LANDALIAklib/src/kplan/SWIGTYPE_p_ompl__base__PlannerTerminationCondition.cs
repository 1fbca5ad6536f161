/*
 * Carries an opaque native pointer that managed code can hand back to native calls but cannot
 * inspect or free.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kplan {

public class SWIGTYPE_p_ompl__base__PlannerTerminationCondition {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_ompl__base__PlannerTerminationCondition(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_ompl__base__PlannerTerminationCondition() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  /// <summary>
  /// A null wrapper becomes a zero handle, so a missing argument reaches native code as a null
  /// pointer instead of failing here.
  /// </summary>
  internal static HandleRef getCPtr(SWIGTYPE_p_ompl__base__PlannerTerminationCondition obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(SWIGTYPE_p_ompl__base__PlannerTerminationCondition obj) {
    if (obj != null) {
      return obj.swigCPtr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }
}

}
