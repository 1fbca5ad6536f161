/*
 * Opaque holder for the native corner list that SafetyConstraint.addCell and updateCell take;
 * managed code cannot build, read or free it, only pass its handle on.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kplan {

public class SWIGTYPE_p_std__vectorT_Eigen__MatrixT_double_2_1_Eigen__DontAlign_t_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_std__vectorT_Eigen__MatrixT_double_2_1_Eigen__DontAlign_t_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_std__vectorT_Eigen__MatrixT_double_2_1_Eigen__DontAlign_t_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  /// <summary>
  /// Maps null to a zero handle rather than throwing, so passing no corner list is not caught on
  /// this side.
  /// </summary>
  internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_Eigen__MatrixT_double_2_1_Eigen__DontAlign_t_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(SWIGTYPE_p_std__vectorT_Eigen__MatrixT_double_2_1_Eigen__DontAlign_t_t obj) {
    if (obj != null) {
      return obj.swigCPtr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }
}

}
