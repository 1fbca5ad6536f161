/*
 * Holds an opaque pointer to a native vector of shared BinaryConstraint pointers. It has no
 * ownership flag and no Dispose, so it never deletes the native memory it refers to.
 */
namespace LANDALIA.klib.kplan {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_std__vectorT_std__shared_ptrT_landalia__klib__kplan__BinaryConstraint_t_t {
  private HandleRef swigCPtr;

  /// <summary>
  /// The futureUse argument is ignored.
  /// </summary>
  internal SWIGTYPE_p_std__vectorT_std__shared_ptrT_landalia__klib__kplan__BinaryConstraint_t_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_std__vectorT_std__shared_ptrT_landalia__klib__kplan__BinaryConstraint_t_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_std__shared_ptrT_landalia__klib__kplan__BinaryConstraint_t_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Returns the same handle as getCPtr and changes no state, since there is no ownership to give
  /// up.
  /// </summary>
  internal static HandleRef swigRelease(SWIGTYPE_p_std__vectorT_std__shared_ptrT_landalia__klib__kplan__BinaryConstraint_t_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
