/*
 * Holds a native pointer as an opaque token; nothing here reads, copies or deletes what it points
 * to, so its lifetime is left entirely to native code.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kplan {

public class SWIGTYPE_p_std__shared_ptrT_landalia__klib__kplan__MotionValidatorAdapter_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_std__shared_ptrT_landalia__klib__kplan__MotionValidatorAdapter_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_std__shared_ptrT_landalia__klib__kplan__MotionValidatorAdapter_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_std__shared_ptrT_landalia__klib__kplan__MotionValidatorAdapter_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Unlike an owning wrapper, releasing just returns the stored handle and leaves this object
  /// unchanged, since there is no ownership to give up.
  /// </summary>
  internal static HandleRef swigRelease(SWIGTYPE_p_std__shared_ptrT_landalia__klib__kplan__MotionValidatorAdapter_t obj) {
    if (obj != null) {
      return obj.swigCPtr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }
}

}
