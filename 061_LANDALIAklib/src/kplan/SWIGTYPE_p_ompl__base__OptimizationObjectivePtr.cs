/*
 * Passes an opaque native pointer through the managed API; with no Dispose, finalizer or ownership
 * flag, the class never frees the object it points at.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kplan {

public class SWIGTYPE_p_ompl__base__OptimizationObjectivePtr {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_ompl__base__OptimizationObjectivePtr(IntPtr cPtr, bool futureUse) {
    // Wrapping the pointer in a HandleRef that names this object keeps the wrapper alive while a
    // native call is still using the pointer.
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_ompl__base__OptimizationObjectivePtr() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_ompl__base__OptimizationObjectivePtr obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(SWIGTYPE_p_ompl__base__OptimizationObjectivePtr obj) {
    if (obj != null) {
      return obj.swigCPtr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }
}

}
