/*
 * Keeps an opaque native pointer for a type with no managed API, passed through kdistPINVOKE calls
 * as is.
 */
namespace LANDALIA.klib.kdist {
	using System;
	using System.Runtime.InteropServices;

	public class SWIGTYPE_p_fcl__CollisionGeometryT_double_t {
	  private HandleRef swigCPtr;

	  /// <summary>
	  /// futureUse has no effect here; the pointer is never deleted by this class.
	  /// </summary>
	  internal SWIGTYPE_p_fcl__CollisionGeometryT_double_t(IntPtr cPtr, bool futureUse) {
	    swigCPtr = new HandleRef(this, cPtr);
	  }

	  /// <summary>
	  /// Subclasses get a zero handle, which native code receives as a null pointer.
	  /// </summary>
	  protected SWIGTYPE_p_fcl__CollisionGeometryT_double_t() {
	    swigCPtr = new HandleRef(null, IntPtr.Zero);
	  }

	  internal static HandleRef getCPtr(SWIGTYPE_p_fcl__CollisionGeometryT_double_t obj) {
	    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
	  }

	  /// <summary>
	  /// Same result as getCPtr; the stored handle is not reset.
	  /// </summary>
	  internal static HandleRef swigRelease(SWIGTYPE_p_fcl__CollisionGeometryT_double_t obj) {
	    if (obj != null) {
	      return obj.swigCPtr;
	    } else {
	      return new HandleRef(null, IntPtr.Zero);
	    }
	  }
	}

}
