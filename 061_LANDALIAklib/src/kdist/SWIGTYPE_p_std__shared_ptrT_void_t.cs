/*
 * Wraps an opaque native pointer with no managed operations, so it can only be passed back into
 * native calls.
 */
namespace LANDALIA.klib.kdist {
	using System;
	using System.Runtime.InteropServices;

	public class SWIGTYPE_p_std__shared_ptrT_void_t {
	  private HandleRef swigCPtr;

	  /// <summary>
	  /// futureUse is ignored; there is no ownership flag and no Dispose, so the native object is
	  /// never freed here.
	  /// </summary>
	  internal SWIGTYPE_p_std__shared_ptrT_void_t(IntPtr cPtr, bool futureUse) {
	    swigCPtr = new HandleRef(this, cPtr);
	  }

	  protected SWIGTYPE_p_std__shared_ptrT_void_t() {
	    swigCPtr = new HandleRef(null, IntPtr.Zero);
	  }

	  internal static HandleRef getCPtr(SWIGTYPE_p_std__shared_ptrT_void_t obj) {
	    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
	  }

	  /// <summary>
	  /// Returns the held handle, or a zero handle for null, and leaves the object as it was.
	  /// </summary>
	  internal static HandleRef swigRelease(SWIGTYPE_p_std__shared_ptrT_void_t obj) {
	    if (obj != null) {
	      return obj.swigCPtr;
	    } else {
	      return new HandleRef(null, IntPtr.Zero);
	    }
	  }
	}

}
