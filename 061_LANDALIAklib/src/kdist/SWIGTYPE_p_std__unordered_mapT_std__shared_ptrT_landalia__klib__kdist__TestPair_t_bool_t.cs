/*
 * Carries a native pointer opaquely. Apart from getCPtr there are no members, no Dispose and no
 * finalizer, so this wrapper never frees what it points to.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_std__unordered_mapT_std__shared_ptrT_landalia__klib__kdist__TestPair_t_bool_t {
  private HandleRef swigCPtr;

  /// <summary>
  /// The futureUse argument is ignored.
  /// </summary>
  internal SWIGTYPE_p_std__unordered_mapT_std__shared_ptrT_landalia__klib__kdist__TestPair_t_bool_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_std__unordered_mapT_std__shared_ptrT_landalia__klib__kdist__TestPair_t_bool_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
