/*
 * Wraps a native expression joint as a subclass of Joint, with its own handle kept beside the
 * upcast handle held by the base. createRef builds one from a transform expression, a pivot
 * expression, a context and a geometric node. Disposal releases the derived handle first, then the
 * base one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

/// <summary>
/// A joint whose transformation is an expression of joint variables (the host's custom joints).
/// </summary>
public class ExpressionJoint : Joint {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base always takes ownership of the upcast pointer. cMemoryOwn decides only whether this
  /// level deletes its own pointer.
  /// </summary>
  internal ExpressionJoint(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.ExpressionJoint_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ExpressionJoint obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Frees the derived pointer, then calls the base so the upcast pointer is released too, all
  /// under one lock.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_ExpressionJoint(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Each null argument is sent to the native call as a zero pointer. A zero result gives null.
  /// </summary>
  public static LANDALIA.klib.kkin.ExpressionJoint createRef(LANDALIA.klib.kkin.Expression expression, LANDALIA.klib.kkin.Expression pivot, LANDALIA.klib.kkin.Context context, LANDALIA.klib.kgeo.GeometricNode node) {
    IntPtr cPtr = kkinPINVOKE.ExpressionJoint_createRef(LANDALIA.klib.kkin.Expression.getCPtr(expression), LANDALIA.klib.kkin.Expression.getCPtr(pivot), LANDALIA.klib.kkin.Context.getCPtr(context), LANDALIA.klib.kgeo.GeometricNode.getCPtr(node));
    LANDALIA.klib.kkin.ExpressionJoint ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kkin.ExpressionJoint(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
