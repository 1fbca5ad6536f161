/*
 * Opaque holder for the native pointer that StateValidatorAdapter.createRef returns; it has no
 * members for using or freeing the object, only for passing its handle back to native calls.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kplan {

public class SWIGTYPE_p_std__shared_ptrT_landalia__klib__kplan__StateValidatorAdapter_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_std__shared_ptrT_landalia__klib__kplan__StateValidatorAdapter_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// The protected constructor starts with a zero handle, for subclasses that have no native object
  /// yet.
  /// </summary>
  protected SWIGTYPE_p_std__shared_ptrT_landalia__klib__kplan__StateValidatorAdapter_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_std__shared_ptrT_landalia__klib__kplan__StateValidatorAdapter_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(SWIGTYPE_p_std__shared_ptrT_landalia__klib__kplan__StateValidatorAdapter_t obj) {
    if (obj != null) {
      return obj.swigCPtr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }
}

}
