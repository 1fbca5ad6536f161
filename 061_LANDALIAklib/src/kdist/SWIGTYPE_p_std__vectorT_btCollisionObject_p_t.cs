/*
 * Passes a native pointer through unchanged. With no Dispose or finalizer it never frees the
 * pointed-to memory, and a null wrapper maps to a zero handle.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_std__vectorT_btCollisionObject_p_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_std__vectorT_btCollisionObject_p_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_btCollisionObject_p_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
