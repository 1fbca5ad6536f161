/*
 * Holds a native pointer only for passing back into native calls. It owns nothing and frees
 * nothing, and the constructor ignores its futureUse argument.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_std__vectorT_std__shared_ptrT_fcl__CollisionObjectT_double_t_t_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_std__vectorT_std__shared_ptrT_fcl__CollisionObjectT_double_t_t_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_std__shared_ptrT_fcl__CollisionObjectT_double_t_t_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
