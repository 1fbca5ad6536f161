/*
 * Holds an opaque native pointer of a type that has no managed wrapper, so it can be passed
 * between kdistPINVOKE calls unchanged.
 */
namespace LANDALIA.klib.kdist {
	using System;
	using System.Runtime.InteropServices;

	public class SWIGTYPE_p_boost__dynamic_bitsetT_t {
	  private HandleRef swigCPtr;

	  /// <summary>
	  /// futureUse is ignored; no ownership is recorded and nothing here frees the pointer.
	  /// </summary>
	  internal SWIGTYPE_p_boost__dynamic_bitsetT_t(IntPtr cPtr, bool futureUse) {
	    swigCPtr = new HandleRef(this, cPtr);
	  }

	  protected SWIGTYPE_p_boost__dynamic_bitsetT_t() {
	    swigCPtr = new HandleRef(null, IntPtr.Zero);
	  }

	  internal static HandleRef getCPtr(SWIGTYPE_p_boost__dynamic_bitsetT_t obj) {
	    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
	  }

	  /// <summary>
	  /// Returns the same handle as getCPtr and leaves this object unchanged.
	  /// </summary>
	  internal static HandleRef swigRelease(SWIGTYPE_p_boost__dynamic_bitsetT_t obj) {
	    if (obj != null) {
	      return obj.swigCPtr;
	    } else {
	      return new HandleRef(null, IntPtr.Zero);
	    }
	  }
	}

}
