/*
 * Carries an opaque native pointer with no managed members, only so it can be handed back to
 * native calls.
 */
namespace LANDALIA.klib.kdist {
	using System;
	using System.Runtime.InteropServices;

	public class SWIGTYPE_p_btCollisionObject {
	  private HandleRef swigCPtr;

	  /// <summary>
	  /// futureUse is not stored; this object neither owns nor frees the pointer.
	  /// </summary>
	  internal SWIGTYPE_p_btCollisionObject(IntPtr cPtr, bool futureUse) {
	    swigCPtr = new HandleRef(this, cPtr);
	  }

	  protected SWIGTYPE_p_btCollisionObject() {
	    swigCPtr = new HandleRef(null, IntPtr.Zero);
	  }

	  internal static HandleRef getCPtr(SWIGTYPE_p_btCollisionObject obj) {
	    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
	  }

	  /// <summary>
	  /// Gives back the held handle, or a zero one for null, without clearing anything.
	  /// </summary>
	  internal static HandleRef swigRelease(SWIGTYPE_p_btCollisionObject obj) {
	    if (obj != null) {
	      return obj.swigCPtr;
	    } else {
	      return new HandleRef(null, IntPtr.Zero);
	    }
	  }
	}

}
